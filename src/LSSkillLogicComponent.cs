/*
 * Holds the per-entity skill-cast state for the lockstep battle: current skill and its template,
 * combo step and its limit, movement-freedom flags, acting transitions, buffered pre-input, and
 * screen-effect and unite flags. Setting SkillId looks the skill up through Parent.LsSkill and
 * derives skillInfo, baseSkill and maxAttackStep, so Parent must be bound by Init first. baseSkill
 * is marked IgnoreSnapshot and is rebuilt by ID in Overwrite_Custom. Reset returns the cast state
 * to defaults, and ResetOnRecycleByPool also clears the lookups and pre-input. OverrideData,
 * Overwrite and VerifyOverwrite copy or compare the fields of another instance.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 技能系统逻辑组件，存储技能内置数据
    /// 用于控制技能的施法流程、技能连击
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSSkillLogicComponent : EntityComponentData
    {
        /// <summary>
        /// Index of the current combo step into baseSkill.SkillActingList. CurSkillActTempData
        /// reads that list at this index, so while a skill is set it must stay between 0 and
        /// maxAttackStep - 1.
        /// </summary>
        public int nAttackStep
        {
            get { return _nAttackStep; }
            set { _nAttackStep = value; }
        }

        /// <summary>
        /// Set from the acting count of baseSkill each time SkillId resolves a skill; e.g. a skill
        /// with 3 actings gives 3, so combo steps 0, 1 and 2 are valid. Reset and OverrideData also
        /// write it.
        /// </summary>
        public int maxAttackStep
        {
            get { return _maxAttackStep; }
            set { _maxAttackStep = value; }
        }

        protected int _nAttackStep;
        protected int _maxAttackStep;

        /// <summary>
        /// Template record for the current skill. The SkillId setter refreshes it and Overwrite
        /// shares it by reference. ResetOnRecycleByPool nulls it, but Reset leaves it in place.
        /// </summary>
        public XplSkillTemplateNew.StructSkillTemplateNew skillInfo = null;

        protected int skillId; //当前技能ID
        public int SkillId
        {
            get { return skillId; }
            // Storing an ID runs three lookups in order: skillInfo from
            // Parent.LsSkill.GetSkillByID, then baseSkill from GetSkill with the template's
            // m_nSkillID, then maxAttackStep from that skill's acting count. Parent must be bound
            // by Init before the first assignment. When no base skill is found, maxAttackStep
            // keeps its previous value rather than dropping to zero, and nAttackStep is not
            // touched.
            set
            {
                skillId = value;
                skillInfo = Parent.LsSkill.GetSkillByID(skillId);

                if (skillInfo != null)
                    baseSkill = Parent.LsSkill.GetSkill((int)skillInfo.m_nSkillID);
                else
                    baseSkill = null;

                if (baseSkill != null)
                    maxAttackStep = baseSkill.SkillActingList.Count;
            }
        }
        
        protected bool runFree = false; //跑动时可用 
        protected bool ackFree = false; //攻击时可用
        /// <summary>
        /// Only storing true on the local player's entity sets
        /// game.lsFramework.GameInput.angleChanged; false, or any value on another entity, just
        /// stores the flag. Parent and game must both be bound by Init. Reset, OverrideData and
        /// Overwrite write runFree directly, so they skip this.
        /// </summary>
        public bool IsRunFree
        {
            get { return runFree; }
            set
            {
                runFree = value;
                if(Parent.IsLocalPlayer && runFree)
                {
                    game.lsFramework.GameInput.angleChanged = true;
                }
            }
        }
        /// <summary>
        /// Same rule as IsRunFree for ackFree: a true value on the local player's entity sets
        /// angleChanged, and the copy methods bypass it.
        /// </summary>
        public bool IsAckFree
        {
            get { return ackFree; }
            set
            {
                ackFree = value;
                if (Parent.IsLocalPlayer && ackFree)
                {
                    game.lsFramework.GameInput.angleChanged = true;
                }
            }
        }

        protected LSAttackFreeType attackFreeType = LSAttackFreeType.LSAFT_None;//技能几种移动

        public LSAttackFreeType AttackFreeType
        {
            get { return attackFreeType; }
            set { attackFreeType = value; }
        }

        private bool beAttack = false;//是否被攻击

        public bool BeAttack
        {
            get { return beAttack; }
            set { beAttack = value; }
        }

        /// <summary>
        /// The live skill object for the current skill. It is marked IgnoreSnapshot, so it is
        /// rebuilt from IDs instead: by the SkillId setter, and by Overwrite_Custom from the other
        /// component's skill ID. ResetOnRecycleByPool nulls it; Reset does not.
        /// </summary>
        [IgnoreSnapshot]private LSBaseSkill _baseSkill = null;//当前技能
        public LSBaseSkill baseSkill
        {
            get { return _baseSkill; }
            set { _baseSkill = value; }
        }

        public GameData.XplActTemplate.StructActTemplate CurSkillActTempData//当前技能的行为数据
        {
            // No check is made here: nAttackStep must be a valid index into SkillActingList, and
            // reading this while baseSkill is null throws a NullReferenceException.
            get { return baseSkill.SkillActingList[nAttackStep]; }
        }
        
        private LSVector vecDir = LSVector.Zero;
        public LSVector InputVecDir
        {
            get { return vecDir; }
            set { vecDir = value; }
        } //输入朝向的指示向量数据

        private bool attackSuc = false;//是否释放技能成功
        /// <summary>
        /// Reset stores -1 here, while the other integers it resets go to 0.
        /// </summary>
        private int changingSkill;
        
        private bool isBeginNextAction = false;
        private bool isBeginActingNormalEnd = false;
        private string endActingName;

        private bool isBeginActingNormalSwitch = false;
        private string swichActingName;

        public bool IsBeginNextAction
        {
            get { return isBeginNextAction; }
            set { isBeginNextAction = value; }
        }

        public bool IsBeginActingNormalEnd
        {
            get { return isBeginActingNormalEnd; }
            set { isBeginActingNormalEnd = value; }
        }

        public string EndActingName
        {
            get { return endActingName; }
            set { endActingName = value; }
        }

        public bool IsBeginActingNormalSwitch
        {
            get { return isBeginActingNormalSwitch; }
            set { isBeginActingNormalSwitch = value; }
        }

        public string SwichActingName
        {
            get { return swichActingName; }
            set { swichActingName = value; }
        }

        public bool AttackSuc
        {
            get { return attackSuc; }
            set { attackSuc = value; }
        }

        private int nNextStep = 0; //当前执行过程中下一步的行为类型(常规，取消，蓄力等)

        public int ChangingSkill
        {
            get { return changingSkill; }
            set { changingSkill = value;}
        }

        public int NextStep
        {
            get { return nNextStep; }
            set { nNextStep = value; }
        }

        private LSVector vecLastVel = LSVector.Zero;//玩家攻击时身体当前朝向的移动速度向量，准备带入摩擦力方程求解攻击的移动距离
        private bool m_isUsePreskill = false;

        private bool isPressPara = false;
        private bool isLongPress = false;

        public bool IsPressPara 
        { 
            get { return isPressPara; } 
            set { isPressPara = value; } 
        }

        public bool IsKeyDown 
        { 
            get { return bKeyDown; } 
            set { bKeyDown = value; } 
        }

        public bool IsLongPress 
        { 
            get { return isLongPress; } 
            set { isLongPress = value; } 
        }

        public bool IsUsePreskill 
        { 
            get { return m_isUsePreskill; } 
            set { m_isUsePreskill = value; } 
        }

        public LSVector VecLastVel 
        { 
            get { return vecLastVel; } 
            set { vecLastVel = value; } 
        }

        private bool bKeyDown = false;
        private bool cutAction = false;

        public bool CutAction 
        { 
            get { return cutAction; } 
            set { cutAction = value; } 
        }

        private bool attackForbidEscape = false;

        public bool AttackForbidEscape
        {
            get { return attackForbidEscape; }
            set { attackForbidEscape = value; }
        }
        /// <summary>
        /// Public field that is never reset: neither Reset nor ResetOnRecycleByPool clears it, so a
        /// reused instance keeps its last value. OverrideData, Overwrite and VerifyOverwrite all
        /// include it.
        /// </summary>
        public bool bEditorPlay = false;// 是否编辑器播放
        /// <summary>
        /// Fixed when the instance is built as 15 times Config.FRAME_RATE, cast to int; e.g. a rate
        /// of 30 gives 450.
        /// </summary>
        private readonly int MAX_SKILL_TIMEOUT = (int)(15 * Config.FRAME_RATE);
        
        private bool isStorageCanMove = false;
        private bool storageCanRuning = false;

        public bool IsStorageCanMove 
        { 
            get { return isStorageCanMove; } 
            set { isStorageCanMove = value; } 
        }

        public bool StorageCanRuning 
        { 
            get { return storageCanRuning; } 
            set { storageCanRuning = value; } 
        }

        private bool m_bIsScreenEffectting = false; // 该技能是否在释放屏幕特效 
        private int m_nScreenEffectDuration = 0;    // 屏幕特效持续时间 
        public bool IsScreenEffectting
        {
            get
            {
                return m_bIsScreenEffectting;
            }
            set
            {
                m_bIsScreenEffectting = value;
            }
        }

        public int ScreenEffectDuration
        {
            get
            {
                return m_nScreenEffectDuration;
            }
            set
            {
                m_nScreenEffectDuration = value;
            }
        }

        private bool m_bUnited = false;  // 是否在合体状态
        public bool IsUnited 
        { 
            get { return m_bUnited; } 
            set { m_bUnited = value; } 
        }

        /// <summary>
        /// Looked up live on every read, so it is never part of this component's state: the pair of
        /// a brother unite from the team manager (LSPlayerTeam.DoUniteSkill), else the pair of a camp
        /// unite from the camp's manager (LSUniteSkillManager). It needs a team registered for
        /// Parent.PlayerGUID.
        /// </summary>
        public LSEntity MainUnite
        {
            get
            {
                // GetPlayerTeam's result is dereferenced directly. The ?? fallback to CampUnite
                // therefore covers only a null main player in the team's unite data, not a missing
                // team.
                return Parent.EntityWorld.PlayerTeamManager.
                    GetPlayerTeam(Parent.PlayerGUID).teamUniteSkill.m_UseMainSkillPlayer ?? CampUnite.m_UseMainSkillPlayer;
            }
        }
        public LSEntity SubUnite
        {
            get
            {
                return Parent.EntityWorld.PlayerTeamManager.
                    GetPlayerTeam(Parent.PlayerGUID).teamUniteSkill.m_UseSubSkillPlayer ?? CampUnite.m_UseSubSkillPlayer;
            }
        }
        /// <summary>The unite skill manager of the entity's camp, which holds a camp unite's pair.</summary>
        public LSUniteSkillManager CampUnite
        {
            get
            {
                return Parent.EntityWorld.CampUniteSkillManager[(eCampKind)Parent.Camp];
            }
        }
        /// <summary>
        /// Writes backing fields directly, so clearing skillId does not run the SkillId lookups and
        /// clearing runFree or ackFree does not touch GameInput. It leaves skillInfo, baseSkill,
        /// the three pre-input fields and bEditorPlay unchanged; ResetOnRecycleByPool clears all of
        /// these except bEditorPlay. ChangingSkill goes to -1, and the acting names go to empty
        /// strings, not null.
        /// </summary>
        public void Reset()
        {
            _nAttackStep = 0;
            _maxAttackStep = 0;
            skillId = 0;
            runFree = false;//跑动时可用 
            ackFree = false;//攻击时可用
            attackFreeType = LSAttackFreeType.LSAFT_None;//技能几种移动
            attackSuc = false;
            isBeginNextAction = false;
            isBeginActingNormalEnd = false;
            endActingName = "";
            swichActingName = "";
            ChangingSkill = -1;
            bKeyDown = false;
            isPressPara = false;
            m_isUsePreskill = false;
            cutAction = false;
            nNextStep = 0;
            vecLastVel = LSVector.Zero;
            isLongPress = false;
            isStorageCanMove = false;
            storageCanRuning = false;
            m_bUnited = false;
            vecDir = LSVector.Zero;
            attackForbidEscape = false;
            isBeginActingNormalSwitch = false;
            beAttack = false;
            m_bIsScreenEffectting = false;
            m_nScreenEffectDuration = 0;
        }

        public override void InitOnGetFromPool(object param)
        {
            
        }

        /// <summary>
        /// Runs Reset, then also clears the pre-input key, its held flag and its frame stamp, and
        /// drops skillInfo and _baseSkill, so a recycled instance holds no reference to the
        /// previous skill objects. The pre-input key is written to the field, which skips the
        /// PreSkillInput setter and its Parent lookup.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            Reset();
            m_preSkillInput = default(InputKeyDefine);
            m_preIsKeyPress = false;
            m_preSkillInputFrameIndex = 0;
            skillInfo = null;
            _baseSkill = null;
        }
        
        /// <summary>
        /// Records a successful hit: attackSuc goes true and the parent's
        /// AbilityData_WaitForMissileHit gets MissileHitTarget true. GetSkillAbilityData must
        /// return an instance of that type, because the result is used without a null check.
        /// </summary>
        public void SetMissileHit()
        {
            attackSuc = true;
            Parent.GetSkillAbilityData<AbilityData_WaitForMissileHit>().MissileHitTarget = true;
        }

        /// <summary>
        /// Sets the end flag and the acting name together. The flag is cleared only by Reset, the
        /// IsBeginActingNormalEnd setter or the copy methods.
        /// </summary>
        public void BeginActingNormalEnd(string actName)
        {
            isBeginActingNormalEnd = true;
            endActingName = actName;
        }

        // 玩家在技能预输入状态的时候按下的键
        InputKeyDefine m_preSkillInput = default(InputKeyDefine);
        public GameData.InputKeyDefine PreSkillInput
        {
            get
            {
                return m_preSkillInput;
            }

            // Every assignment stamps the current world frame index, even when the same key is
            // stored again. Storing InputKeyDefine.None also clears the held-key flag, while any
            // other key leaves PreSkillInputIsKeyPress as it was. Example: storing None at frame
            // 120 leaves m_preSkillInput None, m_preIsKeyPress false and m_preSkillInputFrameIndex
            // 120.
            set
            {
                m_preSkillInput = value;
                if (m_preSkillInput == InputKeyDefine.None)
                {
                    m_preIsKeyPress = false;
                }

                m_preSkillInputFrameIndex = Parent.EntityWorld.GetFrameIndex();
            }
        }
        // 玩家是否持续按住技能键
        private bool m_preIsKeyPress = false;
        public bool PreSkillInputIsKeyPress
        {
            get
            {
                return m_preIsKeyPress;
            }

            set
            {
                m_preIsKeyPress = value;
            }
        }

        // 预输入按键的时候的帧ID
        private int m_preSkillInputFrameIndex = 0;
        /// <summary>
        /// There is no setter. Inside the class, only the PreSkillInput setter,
        /// ResetOnRecycleByPool, OverrideData and Overwrite change the stamp.
        /// </summary>
        public int PreSkillInputFrameIndex
        {
            get
            {
                return m_preSkillInputFrameIndex;
            }
        }

        /// <summary>
        /// Copies another component's state field by field. componentData must be an
        /// LSSkillLogicComponent, because the as-cast result is dereferenced without a null check.
        /// Parent and game are not copied. runFree and ackFree are written to their fields, so
        /// GameInput is not touched.
        /// </summary>
        public override void OverrideData(EntityComponentData componentData)
        {
            LSSkillLogicComponent skillLogic = componentData as LSSkillLogicComponent;
            _nAttackStep = skillLogic._nAttackStep;
            _maxAttackStep = skillLogic._maxAttackStep;
            // Goes through the SkillId setter, so skillInfo and baseSkill are looked up in this
            // entity's LsSkill. When a base skill is found, maxAttackStep is replaced by its
            // acting count, overriding the value copied just above.
            SkillId = skillLogic.SkillId;
            runFree = skillLogic.runFree;
            ackFree = skillLogic.ackFree;
            attackFreeType = skillLogic.attackFreeType;
            attackSuc = skillLogic.attackSuc;
            isBeginNextAction = skillLogic.isBeginNextAction;
            isBeginActingNormalEnd = skillLogic.isBeginActingNormalEnd;
            endActingName = skillLogic.endActingName;
            swichActingName = skillLogic.swichActingName;
            ChangingSkill = skillLogic.ChangingSkill;
            bKeyDown = skillLogic.bKeyDown;
            m_isUsePreskill = skillLogic.m_isUsePreskill;
            cutAction = skillLogic.cutAction;
            nNextStep = skillLogic.nNextStep;
            vecLastVel = skillLogic.vecLastVel;
            isPressPara = skillLogic.isPressPara;
            isLongPress = skillLogic.isLongPress;
            isStorageCanMove = skillLogic.isStorageCanMove;
            storageCanRuning = skillLogic.storageCanRuning;
            m_bIsScreenEffectting = skillLogic.m_bIsScreenEffectting;
            m_nScreenEffectDuration = skillLogic.m_nScreenEffectDuration;
            m_preSkillInput = skillLogic.m_preSkillInput;
            m_preIsKeyPress = skillLogic.m_preIsKeyPress;
            m_preSkillInputFrameIndex = skillLogic.m_preSkillInputFrameIndex;
            vecDir = skillLogic.vecDir;
            attackForbidEscape = skillLogic.attackForbidEscape;
            isBeginActingNormalSwitch = skillLogic.isBeginActingNormalSwitch;
            beAttack = skillLogic.beAttack;
            m_bUnited = skillLogic.m_bUnited;
            bEditorPlay = skillLogic.bEditorPlay;
        }

        /// <summary>
        /// After base copies game, baseSkill (marked IgnoreSnapshot) is found again by its skill ID
        /// in this entity's own LsSkill rather than sharing the other entity's object; a null
        /// source skill gives null. other must be an LSSkillLogicComponent, because the cast result
        /// is used without a null check.
        /// </summary>
        public override void Overwrite_Custom(EntityComponentData other)
        {
            base.Overwrite_Custom(other);
            var skillLogicCom = other as LSSkillLogicComponent;
            if(skillLogicCom.baseSkill == null)
            {
                _baseSkill = null;
            }
            else
            {
                _baseSkill = Parent.LsSkill.GetSkill(skillLogicCom.baseSkill.GetSkillID());
            }
        }

        /// <summary>
        /// Pushes one error through OverwriteManager.PushErrorOverwrite for each field that differs
        /// from other, keyed as path, a dash and the field name; e.g. path "P1" with skillId 5 here
        /// and 7 there pushes "P1-skillId", "5", "7". baseSkill is not compared. When other is
        /// another component type, only the base Parent check runs.
        /// </summary>
        public override void VerifyOverwrite(string path, EntityComponentData other)
        {
            if(other is LSSkillLogicComponent)
            {
                var comp = other as LSSkillLogicComponent;
                // Compared with the template type's != operator. The ?. calls pass null as the
                // text when either side has no template.
                if(skillInfo != comp.skillInfo)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-skillInfo", path), skillInfo?.ToString(), comp.skillInfo?.ToString());
                }
                if(_nAttackStep != comp._nAttackStep)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-_nAttackStep", path), _nAttackStep.ToString(), comp._nAttackStep.ToString());
                }
                if(_maxAttackStep != comp._maxAttackStep)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-_maxAttackStep", path), _maxAttackStep.ToString(), comp._maxAttackStep.ToString());
                }
                if(skillId != comp.skillId)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-skillId", path), skillId.ToString(), comp.skillId.ToString());
                }
                if(runFree != comp.runFree)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-runFree", path), runFree.ToString(), comp.runFree.ToString());
                }
                if(ackFree != comp.ackFree)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-ackFree", path), ackFree.ToString(), comp.ackFree.ToString());
                }
                if(attackFreeType != comp.attackFreeType)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-attackFreeType", path), attackFreeType.ToString(), comp.attackFreeType.ToString());
                }
                if(beAttack != comp.beAttack)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-beAttack", path), beAttack.ToString(), comp.beAttack.ToString());
                }
                if(nNextStep != comp.nNextStep)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-nNextStep", path), nNextStep.ToString(), comp.nNextStep.ToString());
                }
                // The vectors are handed to GameDataEx_Verify with the same path scheme instead of
                // being compared inline.
                GameDataEx_Verify.VerifyOverwrite(vecLastVel, string.Format("{0}-vecLastVel", path), comp.vecLastVel);
                if(m_isUsePreskill != comp.m_isUsePreskill)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_isUsePreskill", path), m_isUsePreskill.ToString(), comp.m_isUsePreskill.ToString());
                }
                if(isPressPara != comp.isPressPara)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isPressPara", path), isPressPara.ToString(), comp.isPressPara.ToString());
                }
                if(isLongPress != comp.isLongPress)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isLongPress", path), isLongPress.ToString(), comp.isLongPress.ToString());
                }
                if(attackSuc != comp.attackSuc)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-attackSuc", path), attackSuc.ToString(), comp.attackSuc.ToString());
                }
                if(cutAction != comp.cutAction)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-cutAction", path), cutAction.ToString(), comp.cutAction.ToString());
                }
                if(bKeyDown != comp.bKeyDown)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-bKeyDown", path), bKeyDown.ToString(), comp.bKeyDown.ToString());
                }
                if(attackForbidEscape != comp.attackForbidEscape)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-attackForbidEscape", path), attackForbidEscape.ToString(), comp.attackForbidEscape.ToString());
                }
                if(changingSkill != comp.changingSkill)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-changingSkill", path), changingSkill.ToString(), comp.changingSkill.ToString());
                }
                if(bEditorPlay != comp.bEditorPlay)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-bEditorPlay", path), bEditorPlay.ToString(), comp.bEditorPlay.ToString());
                }
                GameDataEx_Verify.VerifyOverwrite(vecDir, string.Format("{0}-vecDir", path), comp.vecDir);
                if(isBeginNextAction != comp.isBeginNextAction)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isBeginNextAction", path), isBeginNextAction.ToString(), comp.isBeginNextAction.ToString());
                }
                if(isBeginActingNormalEnd != comp.isBeginActingNormalEnd)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isBeginActingNormalEnd", path), isBeginActingNormalEnd.ToString(), comp.isBeginActingNormalEnd.ToString());
                }
                // String != in C# compares contents, so equal names held in different string
                // objects push nothing.
                if(endActingName != comp.endActingName)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-endActingName", path), endActingName, comp.endActingName);
                }
                if(isBeginActingNormalSwitch != comp.isBeginActingNormalSwitch)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isBeginActingNormalSwitch", path), isBeginActingNormalSwitch.ToString(), comp.isBeginActingNormalSwitch.ToString());
                }
                if(swichActingName != comp.swichActingName)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-swichActingName", path), swichActingName, comp.swichActingName);
                }
                if(m_preSkillInput != comp.m_preSkillInput)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_preSkillInput", path), m_preSkillInput.ToString(), comp.m_preSkillInput.ToString());
                }
                if(m_preIsKeyPress != comp.m_preIsKeyPress)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_preIsKeyPress", path), m_preIsKeyPress.ToString(), comp.m_preIsKeyPress.ToString());
                }
                if(m_preSkillInputFrameIndex != comp.m_preSkillInputFrameIndex)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_preSkillInputFrameIndex", path), m_preSkillInputFrameIndex.ToString(), comp.m_preSkillInputFrameIndex.ToString());
                }
                if(isStorageCanMove != comp.isStorageCanMove)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-isStorageCanMove", path), isStorageCanMove.ToString(), comp.isStorageCanMove.ToString());
                }
                if(storageCanRuning != comp.storageCanRuning)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-storageCanRuning", path), storageCanRuning.ToString(), comp.storageCanRuning.ToString());
                }
                if(m_bIsScreenEffectting != comp.m_bIsScreenEffectting)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_bIsScreenEffectting", path), m_bIsScreenEffectting.ToString(), comp.m_bIsScreenEffectting.ToString());
                }
                if(m_nScreenEffectDuration != comp.m_nScreenEffectDuration)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_nScreenEffectDuration", path), m_nScreenEffectDuration.ToString(), comp.m_nScreenEffectDuration.ToString());
                }
                if(m_bUnited != comp.m_bUnited)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_bUnited", path), m_bUnited.ToString(), comp.m_bUnited.ToString());
                }
            }
            // Runs whether or not other matched the type, checking Parent under the path suffix
            // -Parent.
            base.VerifyOverwrite(path, other);
        }
        
        /// <summary>
        /// Copies every field that VerifyOverwrite checks. It writes skillId, runFree and ackFree
        /// directly, so the SkillId lookups and the GameInput side effect do not run. It then calls
        /// base.Overwrite, which handles Parent under its own HasOverwrite check, and
        /// Overwrite_Custom, which rebuilds baseSkill from the other component's skill ID. Nothing
        /// is copied when HasOverwrite(this) is true.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if(HasOverwrite(this))
                return;
            
            if(other is LSSkillLogicComponent)
            {
                var comp = other as LSSkillLogicComponent;
                // The template record is shared by reference, unlike baseSkill, which
                // Overwrite_Custom looks up again by ID.
                skillInfo = comp.skillInfo;
                _nAttackStep = comp._nAttackStep;
                _maxAttackStep = comp._maxAttackStep;
                // Written to the field, so the SkillId setter's lookups do not run here.
                skillId = comp.skillId;
                runFree = comp.runFree;
                ackFree = comp.ackFree;
                attackFreeType = comp.attackFreeType;
                beAttack = comp.beAttack;
                nNextStep = comp.nNextStep;
                vecLastVel = GameDataExtension.Overwrite(vecLastVel, comp.vecLastVel);
                m_isUsePreskill = comp.m_isUsePreskill;
                isPressPara = comp.isPressPara;
                isLongPress = comp.isLongPress;
                attackSuc = comp.attackSuc;
                cutAction = comp.cutAction;
                bKeyDown = comp.bKeyDown;
                attackForbidEscape = comp.attackForbidEscape;
                changingSkill = comp.changingSkill;
                bEditorPlay = comp.bEditorPlay;
                vecDir = GameDataExtension.Overwrite(vecDir, comp.vecDir);
                isBeginNextAction = comp.isBeginNextAction;
                isBeginActingNormalEnd = comp.isBeginActingNormalEnd;
                endActingName = comp.endActingName;
                isBeginActingNormalSwitch = comp.isBeginActingNormalSwitch;
                swichActingName = comp.swichActingName;
                m_preSkillInput = comp.m_preSkillInput;
                m_preIsKeyPress = comp.m_preIsKeyPress;
                m_preSkillInputFrameIndex = comp.m_preSkillInputFrameIndex;
                isStorageCanMove = comp.isStorageCanMove;
                storageCanRuning = comp.storageCanRuning;
                m_bIsScreenEffectting = comp.m_bIsScreenEffectting;
                m_nScreenEffectDuration = comp.m_nScreenEffectDuration;
                m_bUnited = comp.m_bUnited;
            }
            base.Overwrite(other);
            
            Overwrite_Custom(other);
        }
    }
}
