/*
 * Holds the runtime state of one skill owned by a battle entity: its template, level data, energy
 * cost, cooldown counters and the trick and use-again waiting windows. Construct links the skill
 * to its owner, team and behavior, then InitSkill loads level data and resolves acting templates,
 * and a condition-action container is built when the level data carries one. Before a cast,
 * CheckFinalUsable combines level, energy, cooldown, lock, escape and trick-cooldown checks with
 * CanUseInState, which reads the owner's current behavior state and attack-free flags, and caches
 * the answer in m_bIsUsable. Overwrite and OverrideData copy state from another instance so a
 * snapshot can be restored, and Overwrite_Custom relinks the fields the snapshot skips. Many
 * members are virtual and return true or do nothing here, for subclasses to replace.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BattleLogic
{
    /// <summary>
    /// Marked for the snapshot system; Overwrite below copies each snapshot field from another
    /// instance, and fields tagged IgnoreSnapshot are handled only where Overwrite_Custom says so.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBaseSkill : LSBase_Entity
    {


        /// <summary>
        /// Key for the level-data lookup in InitSkill and for rebuilding DynamicSkillDataByLevel;
        /// set by Construct and copied by Overwrite.
        /// </summary>
        protected int m_nSkillID;

        // 积攒能量大招的量产版本
        protected Dictionary<int, int> commanderDict;

        /// <summary>
        /// Returned by GetCommanderId and copied by Overwrite; nothing in this class assigns it
        /// otherwise.
        /// </summary>
        protected int m_nCommanderId;

        /// <summary>
        /// Excluded from snapshots, and neither Overwrite nor OverrideData copies it, so a restore
        /// keeps whatever list this instance already holds.
        /// </summary>
        [IgnoreSnapshot]
        public List<protocol.ItemEffInfo> copyItemTalentList;

        //  玩家技能回退用CD时间
        protected int m_nCurrCoolDownTime = 0;
        // 最大总时间
        protected int m_nMaxCDTime = 0;
        //技能减CD
        protected FrameCast m_nDecreaseCD = FrameCast.Empty;
        // 总时间 （会更新 [因为有技能CD增加、特效CD增加等]）
        protected FrameCast m_nCDTime = FrameCast.Empty;
        //开始释放时CD时间（只初始化一次 [用来更新CD遮罩比例）
        protected FrameCast m_nInitCDTime = FrameCast.Empty;

        //技能施法技能间隔
        protected FrameCast m_nCastIntervalCDTime = FrameCast.Empty;

        /// <summary>
        /// Base energy cost; GetCostEnergy scales it in team and puzzle matches before it is
        /// compared with the team's current energy.
        /// </summary>
        protected int m_nManaCost = 0;
        protected int m_nRageChange = 0;
        protected int m_nCollectEnergyCost = 0;
        protected int m_nCollectEnergyStageCost = 0;
        protected int m_nCollectEnergyStage = 0;
        protected int m_nHpCost = 0;
        /// <summary>
        /// Cached result of the last CheckFinalUsable call, which overwrites it every time; also
        /// copied by OverrideData and Overwrite.
        /// </summary>
        protected bool m_bIsUsable = true;
        /// <summary>
        /// Construct overwrites this with its level argument, whose default is 0. Level 0 makes
        /// CheckUseCommonAttack fail, while CheckFinalUsable accepts any level of 0 or more.
        /// </summary>
        protected int m_nLevel = 1;
        /// <summary>
        /// InitSkill sets this from the configured max level, raising 0 or negative values to 1.
        /// </summary>
        protected int m_nMaxLevel = 1;
        protected int m_nIndex = 0;
        protected int m_nSort = 0;
        /// <summary>
        /// Set together with m_bNeedEnergyCost through SetNeedCost and copied by Overwrite.
        /// </summary>
        protected bool m_bNeedCDCost = true;
        /// <summary>
        /// Raised by StartCoolDownByParam. CanUseInState(LSEntity) refuses while it is true,
        /// whereas CheckFinalUsable judges cooldown from the m_nCurrCoolDownTime counter instead.
        /// </summary>
        protected bool m_bInCD = false;
        protected bool m_bInCastIntervalCD = false;
        protected bool m_bNeedEnergyCost = true;

        // 是否按住技能钮，并产生拖拽指向
        private bool isPressTrigger = false;
        /// <summary>
        /// Read-only view of m_nCollectEnergyStage, which in this class is only set by Overwrite.
        /// </summary>
        public int NeedCollectEnergyStage
        {
            get { return m_nCollectEnergyStage; }
        }

        /// <summary>
        /// Trick-cooldown window: StartTrickSkillCoolDown fills the flag and both counters, and
        /// CheckFinalUsable refuses the skill while the flag is true.
        /// </summary>
        protected bool m_bInTrickCD = false;
        protected int m_nMaxTrickCDTime = 0;
        protected int m_nCurrTrickCoolDownTime = 0;
        public bool bWaitForTrickSkillTrigger = false;
        /// <summary>
        /// Use-again window: StartUseAgainSkillCoolDown sets the max and current counters from
        /// level data, and the End methods clear them.
        /// </summary>
        protected bool m_bInWaitUseAgainCD = false;
        protected int m_nMaxUseAgainCDTime = 0;
        protected int m_nCurrUseAgainCoolDownTime = 0;
        public bool bWaitForUseAgainSkillTrigger = false;

        /// <summary>
        /// Copied by both OverrideData and Overwrite, so it survives either kind of restore.
        /// </summary>
        public bool SkillUsing = false;

        public int m_curPlayActingIndex = 0;

        /// <summary>
        /// Reads straight from m_playerTeam, which is only set by Construct and is cleared by
        /// Destroy.
        /// </summary>
        public int getAwaySkillCurrentEnergy
        {
            get
            {
                return m_playerTeam.getAwaySkillCurrentEnergy;
            }
        }

        public LSEntity Owner
        {
            get { return m_Owner; }
        }

        /// <summary>
        /// Not part of the snapshot and not copied by Overwrite, so the team found in Construct
        /// stays in place across restores.
        /// </summary>
        [IgnoreSnapshot]
        protected LSPlayerTeam m_playerTeam;
        /// <summary>
        /// Copied through SnapshotHelper.Overwrite_LSEntity in Overwrite rather than by plain
        /// assignment.
        /// </summary>
        protected LSEntity m_Owner;
        /// <summary>
        /// Skipped by the snapshot; Overwrite_Custom reads it again from the owner after the fields
        /// have been copied.
        /// </summary>
        [IgnoreSnapshot]
        protected LSBehavior behavior;
        /// <summary>
        /// Skill template; Overwrite assigns the same reference, so restored instances share one
        /// template object.
        /// </summary>
        protected GameData.XplSkillTemplateNew.StructSkillTemplateNew m_Skill;

        protected bool beLocked = false;

        public Delegate_OnReturnSkillCD OnReturnSkillCD;

        public delegate void Delegate_OnResetFleeSkillUseTimes();

        public Delegate_OnResetFleeSkillUseTimes OnResetFleeSkillUseTimes;

        public delegate void Delegate_OnUnlockSkill();

        public Delegate_OnUnlockSkill OnUnlockSkill;

        /// <summary>
        /// The setter always stores the value, but OnUnlockSkill fires only when the owner is the
        /// local player and the new value is false; it fires even if the skill was already
        /// unlocked.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return beLocked;
            }
            set
            {
                beLocked = value;

                if (m_Owner != null && m_Owner.IsLocalPlayer)
                {
                    if (beLocked == false)
                    {
                        if (OnUnlockSkill != null)
                        {
                            OnUnlockSkill();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no team nothing happens, and the callback is not raised either, so listeners only
        /// hear about resets that reached the team.
        /// </summary>
        public void ResetFleeSkillUseTimes()
        {
            if (m_playerTeam != null)
            {
                m_playerTeam.ResetFleeSkillUseTimes();

                if (OnResetFleeSkillUseTimes != null)
                {
                    OnResetFleeSkillUseTimes();
                }
            }
        }

        public GameData.XplSkillTemplateNew.StructSkillTemplateNew sSkill
        {
            get { return m_Skill; }
        }

        [IgnoreSnapshot]
        protected GameData.SkillLevelBaseData m_levelBaseData = null;

        protected GameData.DynamicSkillDataByLevel m_SkillDataByLevel = null;

        /// <summary>
        /// Returns the field as it is, which is null when InitSkill found no level table or no
        /// entry for this skill and match type.
        /// </summary>
        public GameData.SkillLevelBaseData LeveBaseData
        {
            get
            {
                if (m_levelBaseData == null)
                    return null;
                else
                    return m_levelBaseData;
            }
        }

        /// <summary>
        /// Lazily rebuilds the per-level data when the level has changed. For example, cached data
        /// for level 2 with m_nLevel now 3 is replaced by a new object for level 3, built from the
        /// current match type and the owner's template ID (0 without an owner). A null field stays
        /// null, so nothing is built before InitSkill has run.
        /// </summary>
        public GameData.DynamicSkillDataByLevel SkillDataByLevel
        {
            get
            {
                if (m_SkillDataByLevel == null)
                    return null;

                int skillLevel = GetLevel() == 0 ? 0 : GetLevel();

                if (m_SkillDataByLevel.m_nSkilllevel == skillLevel)
                    return m_SkillDataByLevel;

                GameData.MatchType matchType = game.GameModel.matchType;
                int heroID = m_Owner != null ? m_Owner.TemplateID : 0;

                m_SkillDataByLevel = new GameData.DynamicSkillDataByLevel(this.m_nSkillID, matchType, heroID, skillLevel);
                return m_SkillDataByLevel;
            }
        }

        /// <summary>
        /// Keys are positions in the template's acting list; actings that resolve nowhere leave
        /// gaps, so with three actings where the second is not found the keys are 0 and 2.
        /// </summary>
        public Dictionary<int, GameData.XplActTemplate.StructActTemplate> SkillActingList;

        /// <summary>
        /// Built by Construct from the level data's condition-action config; null when that config
        /// is absent.
        /// </summary>
        public RunTimeConditionActionContainer runTimeConditionActionContainer;

        /// <summary>
        /// Returns true in the base class; subclasses decide whether the skill ignores usage
        /// limits.
        /// </summary>
        public virtual bool UseSkillNoLimit()
        {
            return true;
        }

        /// <summary>
        /// Sets both cost flags in one call; Overwrite copies them afterwards.
        /// </summary>
        public void SetNeedCost(bool bNeedCDCost, bool bNeedEnergyCost)
        {
            m_bNeedCDCost = bNeedCDCost;
            m_bNeedEnergyCost = bNeedEnergyCost;
        }
        #region constructor & Clone

        public LSBaseSkill()
        {


        }
        public LSBaseSkill(LSEntityWorld entityWorld)
            : base(entityWorld)
        {


        }
        #endregion

        #region implements

        /// <summary>
        /// Copies only transient runtime state: the current cooldown counter, usability, CD and
        /// cast-interval flags, press state, trick and use-again counters and waits, and the acting
        /// index. Max times, costs, level and template are left alone, so this expects both
        /// instances to be built for the same skill.
        /// </summary>
        public virtual void OverrideData(LSBaseSkill data)
        {
            m_nCurrCoolDownTime = data.m_nCurrCoolDownTime;
            m_bIsUsable = data.m_bIsUsable;
            m_bInCD = data.m_bInCD;
            m_bInCastIntervalCD = data.m_bInCastIntervalCD;
            isPressTrigger = data.isPressTrigger;

            m_bInTrickCD = data.m_bInTrickCD;
            this.m_nCurrTrickCoolDownTime = data.m_nCurrTrickCoolDownTime;
            this.bWaitForTrickSkillTrigger = data.bWaitForTrickSkillTrigger;

            this.m_bInWaitUseAgainCD = data.m_bInWaitUseAgainCD;
            this.m_nCurrUseAgainCoolDownTime = data.m_nCurrUseAgainCoolDownTime;
            this.bWaitForUseAgainSkillTrigger = data.bWaitForUseAgainSkillTrigger;

            this.SkillUsing = data.SkillUsing;
            this.m_curPlayActingIndex = data.m_curPlayActingIndex;
        }

        /// <summary>
        /// Order of work: level base data (left as before when the level table is missing), then
        /// per-level data at m_nLevel, then the max level, then acting templates. It reads
        /// this.m_Owner, so the owner must be set first, as Construct does. Always returns true.
        /// </summary>
        public virtual bool InitSkill(int heroID)
        {
            GameData.MatchType matchType = game.GameModel.matchType;

            GameData.SkillLevelTempData acvatarSkillTemplateData = GameData.DataLayer.Instance.skillLevelTplata;
            if (acvatarSkillTemplateData != null)
                m_levelBaseData = acvatarSkillTemplateData.GetSkillLevelBaseData(m_nSkillID, matchType);


            m_SkillDataByLevel = new GameData.DynamicSkillDataByLevel(m_nSkillID, matchType, heroID, m_nLevel);

            // A configured max level of 0 or less becomes 1; 5 stays 5.
            if (m_levelBaseData != null)
                m_nMaxLevel = m_levelBaseData.configData.m_nMaxlevel <= 0 ? 1 : m_levelBaseData.configData.m_nMaxlevel;

            // A new dictionary on each call, so running InitSkill again drops the earlier list.
            SkillActingList = new Dictionary<int, GameData.XplActTemplate.StructActTemplate>();
            if (m_Skill != null)
            {
                if (m_Skill.m_oSkillActings != null)
                {
                    for (int i = 0; i < m_Skill.m_oSkillActings.Count; ++i)
                    {
                        //子弹有多个行为ID 所以去实体行为数据Behavior.xml和子弹里的行为Behavior.xml
                        GameData.XplActTemplate.StructActTemplate clsAct = this.m_Owner.BehaviorData.GetSkillActing(m_Skill.m_oSkillActings[i].m_strActID);

                        if (clsAct == null)
                        {
                            clsAct = GameData.DataLayer.Instance.entityTempData.GetSkillAct(GameData.XmlFile.CommonSkillActingPath, m_Skill.m_oSkillActings[i].m_strActID);
                        }
                        //终结技 道具
                        if (clsAct == null)
                        {
                            clsAct = GameData.DataLayer.Instance.entityTempData.GetSkillAct(GameData.XmlFile.ItemSkillActingPath, m_Skill.m_oSkillActings[i].m_strActID);
                        }

                        if (clsAct != null)
                        {
                            // The loop index is unique, so Add never meets a duplicate key here.
                            SkillActingList.Add(i, clsAct);
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        public bool IsPressTrigger
        {
            get { return isPressTrigger; }
            set { isPressTrigger = value; }
        }

        public bool IsInCD
        {
            get
            {
                return m_bInCD;
            }
            set
            {
                m_bInCD = value;
            }
        }

        public bool IsInCastIntervalCD
        {
            get
            {
                return m_bInCastIntervalCD;
            }
            set
            {
                m_bInCastIntervalCD = value;
            }
        }

        public bool IsInTrickCD
        {
            get { return m_bInTrickCD; }
            set { m_bInTrickCD = value; }
        }

        public bool IsInWaitUseAgainCD
        {
            get { return m_bInWaitUseAgainCD; }
            set { m_bInWaitUseAgainCD = value; }
        }

        /// <summary>
        /// SetOwner must run before InitSkill because acting lookup reads m_Owner; the team and
        /// behavior are also taken from the owner here. The level argument defaults to 0, and the
        /// method always returns true.
        /// </summary>
        public virtual bool Construct(int nSkillID, GameData.XplSkillTemplateNew.StructSkillTemplateNew data, LSEntity owner, int index = 1, int level = 0)
        {
            SetOwner(owner);
            m_playerTeam = EntityWorld.PlayerTeamManager.GetPlayerTeam(owner);
            behavior = owner.Behavior;
            m_nIndex = index;
            m_nLevel = level;
            m_nSkillID = nSkillID;
            m_Skill = data;
            InitSkill(owner.TemplateID);

            // The container is built only when both the level data and its condition-action data
            // exist; otherwise the field keeps its previous value.
            if (m_levelBaseData != null && m_levelBaseData.skillAbilityBattleConditionAction != null)
                runTimeConditionActionContainer =
                    CreateRunTimeConditionAction(m_levelBaseData.skillAbilityBattleConditionAction);
            return true;
        }


        /// <summary>
        /// Builds one runtime cell per config cell, in config order. Each cell gets a
        /// RunTimeBattleAction carrying the config action parameter and one RunTimeBattleCondition
        /// per condition parameter; parameters are assigned by reference, not copied. The cell is
        /// added to the container before its conditions are filled, which works because the same
        /// object is referenced.
        /// </summary>
        private RunTimeConditionActionContainer CreateRunTimeConditionAction(GameData.BattleConditionActionData data)
        {
            RunTimeConditionActionContainer runTimeConditionActionContainer = new RunTimeConditionActionContainer();
            runTimeConditionActionContainer.cells = new List<RunTimeConditionActionCell>();
            for (int i = 0; i < data.BattleConditionActions.Count; ++i)
            {
                GameData.BattleConditionActionCell battleConditionActionCell = data.BattleConditionActions[i];
                RunTimeConditionActionCell runTimeCell = new RunTimeConditionActionCell();

                runTimeCell.battleActionBT = new RunTimeBattleAction();
                runTimeCell.battleActionBT.actionParam = battleConditionActionCell.actionParam;
                runTimeCell.battleConditionsRT = new List<RunTimeBattleCondition>();
                runTimeConditionActionContainer.cells.Add(runTimeCell);
                for (int k = 0; k < battleConditionActionCell.conditionsParam.Count; ++k)
                {
                    RunTimeBattleCondition runtimecondition = new RunTimeBattleCondition();
                    runtimecondition.conditionParam = battleConditionActionCell.conditionsParam[k];
                    runTimeCell.battleConditionsRT.Add(runtimecondition);
                }
            }

            return runTimeConditionActionContainer;
        }

        // 返回该技能CD时间

        public virtual int GetCoolDownTime(bool startCoolDown = false)
        {
            // The startCoolDown argument has no effect in the base class; the value comes from
            // m_nCDTime.
            return m_nCDTime.Value;
        }
        // 返回该技能当前CD 时间
        public virtual int GetCurrCoolDownTime()
        {
            return m_nCurrCoolDownTime;
        }

        // 返回施法技能间隔
        public virtual int GetCurCastIntervalTime()
        {
            // Base class has no cast interval and reports 0.
            return 0;
        }

        public virtual int GetInitCoolDownTime()
        {
            // Value of the cast-start CD time that the field comment says is used for the CD mask
            // ratio.
            return m_nInitCDTime.Value;
        }

        // 返回该技能最大CD 时间
        public virtual int GetMaxCoolDownTime()
        {
            return m_nMaxCDTime;
        }

        public int GetCurrTrickCoolDownTime()
        {
            return m_nCurrTrickCoolDownTime;
        }

        public int GetCurrUseAgainCoolDownTime()
        {
            return m_nCurrUseAgainCoolDownTime;
        }

        public int GetMaxTrickCoolDownTime()
        {
            return m_nMaxTrickCDTime;
        }

        public int GetMaxUseAgainCoolDownTime()
        {
            return m_nMaxUseAgainCDTime;
        }

        /// <summary>
        /// Base class reports every extra cost as met; CheckFinalUsable calls CostOK for character
        /// owners.
        /// </summary>
        public virtual bool CostOK()
        {
            return true;
        }

        public virtual bool CostCollectEnergyOk()
        {
            return true;
        }

        public virtual bool CostUniteSkillOK()
        {
            return true;
        }

        #region 新接口
        //********************** 新接口
        // 返回技能ID
        public int GetSkillID()
        {
            return m_nSkillID;
        }

        // 更新技能数据


        public virtual void Update()
        {
        }
        // 返回技能等级
        public int GetLevel()
        {

            return m_nLevel;
        }

        /// <summary>
        /// Only stores the entity; the team and behavior links are set separately in Construct.
        /// </summary>
        public void SetOwner(LSEntity entity)
        {
            m_Owner = entity;
        }

        // 技能消耗计算


        // 获得该技能的消耗能量值
        protected int GetCostEnergy()
        {
            // In team or puzzle matches a character's cost becomes MultiplayerModeCostManaModify *
            // m_nManaCost / LS_THOUSAND_RATE; multiplying first keeps precision, and integer
            // division truncates the result. The game null checks only guard the match-type test,
            // since m_Owner.IsCharacter is read first.
            if (m_Owner.IsCharacter && game != null && game.GameModel != null && (game.GameModel.matchType == GameData.MatchType.MT_TEAM || game.GameModel.matchType == GameData.MatchType.MT_PUZZLE))
            {
                return GameData.DataLayer.Instance.miscData.MultiplayerModeCostManaModify * m_nManaCost / LSDefine.LS_THOUSAND_RATE;
            }
            return m_nManaCost;

        }
        #endregion


        public int GetCommanderId()
        {
            return m_nCommanderId;
        }

        /// <summary>
        /// Without a template the kind is ESK_NONE, which none of the kind checks in CanUseInState
        /// match.
        /// </summary>
        public GameData.eSkillKind GetSkillKind()
        {
            if (m_Skill == null)
                return GameData.eSkillKind.ESK_NONE;

            return m_Skill.m_emType;
        }

        /// <summary>
        /// Returns -1 when there is no template, otherwise the template's sort value.
        /// </summary>
        public int GetSkillSort()
        {
            // 0-表示轻功 
            if (m_Skill == null)
                return -1;

            if (m_Skill == null)
            {
                return -1;
            }

            return m_Skill.m_nSort;
        }

        //触发技能到后台，有些技能必须点击(清除玩家指路状态)
        public virtual bool ForceUse()
        {
            return true;
        }

        /// <summary>
        /// No cost to give back in the base class.
        /// </summary>
        public virtual void ReturnSkillCost()
        {

        }

        /// <summary>
        /// The DoUse overloads all report success in the base class; subclasses carry out the
        /// actual use.
        /// </summary>
        public virtual bool DoUse()
        {
            return true;
        }

        public virtual bool DoUse(LSEntity entity)
        {
            return true;
        }

        public virtual bool DoUse(LSEntity entity, GameData.BattleCopyItem itemData)
        {
            return true;
        }

        //触发技能到前台
        public virtual void NtfUse()
        {
        }

        public virtual void NtfUse(LSEntity entity)
        {
        }

        // 检测普通攻击是否可用
        public bool CheckUseCommonAttack()
        {
            if (GetLevel() <= 0)
            {
                return false;
            }

            if (!CanUseInState()) return false;

            return true;
        }

        // 能量消耗OK
        public bool CostEnergyOK()
        {
            // Compares the scaled cost with the team's current energy, so an equal amount is
            // enough: cost 50 against 50 energy passes.
            var ret = GetCostEnergy() <= m_Owner.Attribute.teamAttr.TeamCurEnergy ? true : false;
            return ret;
        }


        // CD是否OK
        public virtual bool IsCoolDownUseable()
        {
            // Any value of 0 or less counts as ready, including a counter that went negative.
            return m_nCurrCoolDownTime <= 0 ? true : false;
        }

        // 检车当前可用性
        public bool CheckFinalUsable(bool isJudgeStore = false, bool enableLog = false)
        {
            //通用技能可用性
            bool isSkillUsable = m_bIsUsable;
            //等级
            bool levelUseable = GetLevel() >= 0 ? true : false;
            //伙伴技能 能量条件可用性
            bool costUseable = true;
            //CD可用性
            bool cooldownUseable = IsCoolDownUseable();
            if (m_Owner.IsCharacter)
            {
                //若法力消耗不为0，则检查能量消耗
                if (GetCostEnergy() != 0)
                {
                    costUseable = CostEnergyOK();
                }
                // 检查其余消耗
                costUseable = costUseable && CostOK();
            }
            bool stateUseable = true;
            //角色是否可用
            stateUseable = CanUseInState(isJudgeStore, enableLog);

            //玩家 (技能CD功能技能可用检测)
            bool bHasUseTime = true;
            //逃生技能不能使用
            bool escapeSkilUseable = true;

            // Escape skills are blocked while the owner's behavior data forbids escaping, whatever
            // the other checks say.
            if (m_Skill.m_nSort == (int)GameData.eSkillSortDef.SSD_ESCAPE_COMBAT)
            {
                if (m_Owner.Behavior.BehaviorData.ForbidEscape)
                {
                    escapeSkilUseable = false;
                }
            }
            // Every condition must hold; an active trick cooldown or a lock refuses the skill even
            // when cooldown and cost are fine.
            m_bIsUsable = (costUseable && stateUseable && levelUseable && cooldownUseable && bHasUseTime && !IsLocked) && escapeSkilUseable && !IsInTrickCD;
            // Logs the reasons only when global debug logging is on and the caller asked for it,
            // and only on refusal.
            if (LSLogger.ENABLE_DEBUGLOG && enableLog)
            {
                if (!m_bIsUsable)
                {
                    if (game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("CheckUsable costUseable={0} stateUsable={1} levelUseable={2} cooldownusable={3} bHasUseTime={4} isLocked={5}", costUseable, stateUseable, levelUseable, cooldownUseable, bHasUseTime, IsLocked), EntityWorld, GameLogModule.lockstep);
                    }
                }
            }
            return m_bIsUsable;
        }

        // CanUseInState(不共享SKILL)
        public bool CanUseInState(bool isJudgeStore = false, bool enbaleLog = false)
        {
            if (GetSkillKind() == GameData.eSkillKind.ESK_PASSIVE || GetSkillKind() == GameData.eSkillKind.ESK_SHORT_COUT ||
                GetSkillKind() == GameData.eSkillKind.ESK_ITEM_TRICK || GetSkillKind() == GameData.eSkillKind.ESK_ITEM_SKILL)
                return true;
            // The owner's skill logic component supplies the currently running skill and the
            // attack-free flags used below.
            LSSkillLogicComponent component =
                m_Owner.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
            // A trick skill that is already this component's current skill cannot be started
            // again.
            if (component.SkillId == m_nSkillID && component.baseSkill.sSkill.m_bIsTrickSkill)
            {
                return false;
            }

            GameData.LSEntityStateType CurStateID = behavior.StateMain.GetCurrentChildStateID();
            var ackFree = component.IsAckFree;
            var ackFreeType = component.AttackFreeType;
            var jumpAckFree = behavior.StateMain.GetCurrentChildState()._m_bJumpAckFree;
            // A normal skill is refused under this one attack-free type even though attack-free
            // otherwise widens what is allowed.
            if (this.m_Skill.m_emType == GameData.eSkillKind.ESK_NORMAL && ackFree &&
                ackFreeType == GameData.LSAttackFreeType.LSAFT_DumaBeAckFree)
            {
                return false;
            }
            else if (m_nSort == (int)GameData.eSkillSortDef.SSD_Team_UniteSkill_Active)
            {
                if (m_Owner.BehaviorData.IsInExplore)
                {
                    return false;
                }
            }
            // During EST_Skill_Lifting a physical skill is allowed only when the running skill is
            // a step-pre skill; this answer is final and attack-free is not consulted.
            if (CurStateID == GameData.LSEntityStateType.EST_Skill_Lifting &&
                this.GetSkillKind() == GameData.eSkillKind.ESK_PHY_SKILL)
            {
                if (component.baseSkill.GetSkillKind() == GameData.eSkillKind.ESK_STEP_PRE_SKILL)
                {
                    return true;
                }

                return false;
            }

            if (CurStateID == GameData.LSEntityStateType.EST_PickUpItem)
            {
                if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                {
                    if (game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("CanUseInState CurStateID == EntityStateType.EST_PickUpItem", EntityWorld,
                            GameLogModule.lockstep);
                    }
                }
                return false;
            }

            // 是否可以处于跳跃后摇状态发动技能
            if (CurStateID == GameData.LSEntityStateType.EST_JumpFalling && (ackFree || jumpAckFree))
            {
                return true;
            }

            // A state the usage condition does not allow is waived by attack-free, and also by
            // isJudgeStore.
            if (!GetUseState(CurStateID, m_Skill.m_oUsageCondition) && !ackFree)
            {
                if (!isJudgeStore)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=1", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }
            }

            // 跳跃技能只能在空中发射
            if (m_Skill.m_emType == GameData.eSkillKind.ESK_JUMP_SKILL || m_Skill.m_emType == GameData.eSkillKind.ESK_JUMP_ATTACK_SKILL)
            {
                if (CurStateID != GameData.LSEntityStateType.EST_JumpStart)
                    return false;
                if (m_Owner.Transform.InAir == false)
                    return false;
            }

            if (m_Skill.m_emType == GameData.eSkillKind.ESK_JUMP_SKILL)
            {
                // Together with the rule above, a jump skill can only pass when the jump state has
                // its jump-attack-free flag set.
                if (CurStateID == GameData.LSEntityStateType.EST_JumpStart && !jumpAckFree)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=2", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }

                // 高度低于400单位不能使用
                if (m_Owner.Transform.Pos.y - m_Owner.Transform.GroundHeight < 400L)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=2", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }
            }
            // Same rules as the jump skill, with an extra in-air check after the height test.
            if (m_Skill.m_emType == GameData.eSkillKind.ESK_JUMP_ATTACK_SKILL)
            {
                if (CurStateID == GameData.LSEntityStateType.EST_JumpStart && !jumpAckFree)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=3", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }

                // 高度低于400单位不能使用
                if (m_Owner.Transform.Pos.y - m_Owner.Transform.GroundHeight < 400L)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=3", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }


                if (m_Owner.Transform.InAir == false)
                    return false;
            }

            // A jump start while still on the ground is refused unless attack-free.
            if (CurStateID == GameData.LSEntityStateType.EST_JumpStart)
            {
                if (m_Owner.Transform.InAir == false && !ackFree)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=4", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }
            }

            // Any of the four lifting states refuses the skill unless attack-free, or unless the
            // caller is only judging a stored input.
            if ((CurStateID == GameData.LSEntityStateType.EST_Skill_Lifting || CurStateID == GameData.LSEntityStateType.EST_DirSkill_Lifting ||
                CurStateID == GameData.LSEntityStateType.EST_TouchSkill_Lifting || CurStateID == GameData.LSEntityStateType.EST_CommandSkill_Lifting) && !ackFree)
            {
                if (!isJudgeStore)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                    {
                        if (game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug("CanUseInState Condition=5", EntityWorld, GameLogModule.lockstep);
                        }
                    }
                    return false;
                }
            }

            // In defend a normal skill is refused and in millisecond attack the millisecond-attack
            // item skill is refused, both only without attack-free; other kinds pass to the final
            // true.
            if (CurStateID == GameData.LSEntityStateType.EST_Defend && this.GetSkillKind() == GameData.eSkillKind.ESK_NORMAL && !ackFree)
            {
                if (LSLogger.ENABLE_DEBUGLOG && enbaleLog)
                {
                    if (game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("CanUseInState Condition=6", EntityWorld, GameLogModule.lockstep);
                    }
                }
                return false;
            }
            else if (CurStateID == GameData.LSEntityStateType.EST_MillisecondAttack &&
                     this.GetSkillKind() == GameData.eSkillKind.ESK_ITEM_MILLISECOND_ATTACK && !ackFree)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the current state to a flag in the usage condition; a null condition makes each
        /// mapped state false. The states in the last group are always allowed whatever the
        /// condition says, and any state not listed gives false.
        /// </summary>
        private bool GetUseState(GameData.LSEntityStateType CurStateID, GameData.XplSkillTemplateNew.StructSkillTemplateNew.UsageCondition usageCondition)
        {

            bool rialState = false;
            switch (CurStateID)
            {
                case GameData.LSEntityStateType.EST_Idle:
                case GameData.LSEntityStateType.EST_IdleBreath:
                    // 待机使用武学 
                    rialState = (usageCondition != null && usageCondition.m_bIdleUse) ? true : false;
                    break;
                case GameData.LSEntityStateType.EST_Walk:
                    rialState = (usageCondition != null && usageCondition.m_bWalkingUse) ? true : false;
                    break;
                case GameData.LSEntityStateType.EST_Run:
                case GameData.LSEntityStateType.EST_RunHitWall:
                    rialState = (usageCondition != null && usageCondition.m_bRunningUse) ? true : false;
                    break;
                case GameData.LSEntityStateType.EST_JumpStart:
                    rialState = (usageCondition != null && usageCondition.m_bJumpingUse) ? true : false;
                    break;
                case GameData.LSEntityStateType.EST_Skill_Falling:
                    rialState = (usageCondition != null && usageCondition.m_bJumpAttackingUse) ? true : false;
                    break;
                case GameData.LSEntityStateType.EST_WakeUp:
                    rialState = (usageCondition != null && usageCondition.m_bStandUp) ? true : false;
                    break;

                case GameData.LSEntityStateType.EST_BeAttackNormal:
                    rialState = (usageCondition != null && usageCondition.m_bBeAttackNormal) ? true : false;
                    break;

                case GameData.LSEntityStateType.EST_BeAttackThrow:
                    rialState = (usageCondition != null && usageCondition.m_bBeAttackThrow) ? true : false;
                    break;

                case GameData.LSEntityStateType.EST_BeAttackLay:
                    rialState = (usageCondition != null && usageCondition.m_bBeAttackLay) ? true : false;
                    break;
                case GameData.LSEntityStateType.EST_UniteSkill_Prepare:
                case GameData.LSEntityStateType.EST_UniteSkill_Stay:
                case GameData.LSEntityStateType.EST_Defend:
                case GameData.LSEntityStateType.EST_MillisecondAttack:
                case GameData.LSEntityStateType.EST_JumpWallSlide:
                case GameData.LSEntityStateType.EST_CommonAttack_Falling:
                    rialState = true;
                    break;
            }

            return rialState;
        }

        /// <summary>
        /// A lighter variant: it refuses while m_bInCD is set and reads attack-free from the
        /// behavior's current child state rather than the skill component. It has no kind bypass
        /// and no height rule, EST_Skill_Falling counts among the blocking states, and the defend
        /// and millisecond refusals apply even with attack-free.
        /// </summary>
        public bool CanUseInState(LSEntity Owner)
        {
            if (m_bInCD)
                return false;
            GameData.LSEntityStateType CurStateID = behavior.GetCurrentChildStateID();
            bool ackFree = behavior.StateMain.GetCurrentChildState()._m_bAckFree;
            var jumpAckFree = behavior.StateMain.GetCurrentChildState()._m_bJumpAckFree;
            if (CurStateID == GameData.LSEntityStateType.EST_PickUpItem)
            {
                return false;
            }

            if (!GetUseState(CurStateID, m_Skill.m_oUsageCondition))
            {
                if (!ackFree)
                {
                    return false;
                }
            }

            if (m_Skill.m_emType == GameData.eSkillKind.ESK_JUMP_SKILL)
            {
                if (CurStateID == GameData.LSEntityStateType.EST_JumpStart && !jumpAckFree)
                    return false;
            }

            if (CurStateID == GameData.LSEntityStateType.EST_JumpStart && m_Owner.Transform.InAir == false && !ackFree)
                return false;

            if ((CurStateID == GameData.LSEntityStateType.EST_Skill_Falling || CurStateID == GameData.LSEntityStateType.EST_Skill_Lifting ||
            CurStateID == GameData.LSEntityStateType.EST_DirSkill_Lifting || CurStateID == GameData.LSEntityStateType.EST_TouchSkill_Lifting) && !ackFree)
                return false;

            if (CurStateID == GameData.LSEntityStateType.EST_Defend && this.GetSkillKind() == GameData.eSkillKind.ESK_NORMAL)
            {
                return false;
            }
            else if (CurStateID == GameData.LSEntityStateType.EST_MillisecondAttack &&
                     this.GetSkillKind() == GameData.eSkillKind.ESK_ITEM_MILLISECOND_ATTACK)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Falls back to an empty string without level data; GetSkillIcon works the same way.
        /// </summary>
        public string GetSkillAtlas()
        {
            if (LeveBaseData != null)
            {
                return LeveBaseData.configData.m_strAtlas;
            }

            return "";
        }

        public string GetSkillIcon()
        {
            if (LeveBaseData != null)
            {
                return LeveBaseData.configData.m_strIcon;
            }

            return "";
        }

        /// <summary>
        /// Fills up to three placeholders, {0} to {2}, in config order. Each one is filled with the
        /// attribute name plus its value raised by its per-level step times the level, and the
        /// current-level description attribute is skipped. Without level data the result is an
        /// empty string.
        /// </summary>
        public string GetPassiveSkillDesc(int _level = -1)
        {
            // -1 means "use the current level".
            if (_level == -1)
                _level = GetLevel();
            string skillDesc = LeveBaseData != null ? LeveBaseData.configData.m_strLanguageDescription : "";
            if (LeveBaseData != null)
            {
                if (LeveBaseData.m_paAttr != null)
                {
                    int key = 0;
                    foreach (var item in LeveBaseData.m_paAttr.dictAttr)
                    {
                        // The current-level description attribute never takes a placeholder and
                        // does not use up a number.
                        if (item.Key == GameData.AttrID.CurLevelAttrDesID)
                            continue;
                        if (key >= 3)
                            break;
                        string s = "{" + key + "}";
                        // An attribute whose placeholder is absent is skipped without advancing
                        // key, so the next attribute tries the same placeholder. With text holding
                        // only {0} and attributes A and B, A fills {0}, then B looks for {1},
                        // finds none and is skipped.
                        if (skillDesc.IndexOf(s) == -1)
                            continue;
                        float value = 0;
                        var ateData = GameData.DataLayer.Instance.attrExchangeData;
                        value = (float)ateData.GetRealValueByAttrID((int)item.Key, item.Value.nValue);
                        // Base value plus per-level step times level: a real value of 50 with step
                        // 10 at level 3 gives 80.
                        value += item.Value.nSection * _level;
                        var strValue = ateData.GetAttrValueView(item.Key, (float)value, true);
                        strValue = ateData.GetAttrName((int)item.Key, false) + "+" + strValue;
                        skillDesc = skillDesc.Replace(s, strValue);
                        key++;
                    }
                }

            }
            return skillDesc;
        }

        // 子类实现
        // 从触发点 开始冷却
        public virtual void StartCoolDown()
        {

        }

        /// <summary>
        /// Zero or negative times are ignored, leaving both the counter and the CD flag as they
        /// were.
        /// </summary>
        public void StartCoolDownByParam(int coolDownTime)
        {
            //最小cd时间为1 解决找不到技能执行StartCoolDown重置icd的问题
            if (coolDownTime > 0)
            {
                m_nCurrCoolDownTime = coolDownTime;
                if (GetSkillID() == 101611)
                    LSLog.LogErrorFormat("[{0}] OverrideData m_nCurrCoolDownTime:{1}", m_Owner.EntityWorld.Tag, m_nCurrCoolDownTime);
                IsInCD = true;
            }
        }

        /// <summary>
        /// Sets the max and current trick counters to the given value and raises the trick-CD flag,
        /// which makes CheckFinalUsable refuse the skill; it also clears the waiting-for-trigger
        /// flag.
        /// </summary>
        public void StartTrickSkillCoolDown(int waitSkillCD)
        {
            bWaitForTrickSkillTrigger = false;
            m_nMaxTrickCDTime = waitSkillCD;
            m_nCurrTrickCoolDownTime = m_nMaxTrickCDTime;
            IsInTrickCD = true;
        }

        /// <summary>
        /// Clears the trigger wait, zeroes the trick counter and also ends the use-again window by
        /// zeroing its counter and flag.
        /// </summary>
        public void EndTrickSkillCoolDown()
        {
            bWaitForTrickSkillTrigger = false;
            m_nCurrUseAgainCoolDownTime = 0;
            m_bInWaitUseAgainCD = false;
            m_nCurrTrickCoolDownTime = 0;
        }

        /// <summary>
        /// Needs m_levelBaseData set. The wait is converted as nWaitCd * LS_FRAME_RATE / 1000 with
        /// integer division; at a rate of 30, 1510 gives 45.
        /// </summary>
        public void StartUseAgainSkillCoolDown()
        {
            bWaitForUseAgainSkillTrigger = false;
            m_nMaxUseAgainCDTime = m_levelBaseData.m_SkillUseAgainData.nWaitCd * LSDefine.LS_FRAME_RATE / 1000;
            m_nCurrUseAgainCoolDownTime = m_nMaxUseAgainCDTime;
            m_bInWaitUseAgainCD = true;
        }

        /// <summary>
        /// Ends only the use-again window; trick state is left alone.
        /// </summary>
        public void EndUseAgainSkillCoolDown()
        {
            bWaitForUseAgainSkillTrigger = false;
            m_nCurrUseAgainCoolDownTime = 0;
            m_bInWaitUseAgainCD = false;
        }

        /// <summary>
        /// Drops the team link and all three callbacks; owner, template and level data stay.
        /// Afterwards ResetFleeSkillUseTimes does nothing, since the team is null.
        /// </summary>
        public void Destroy()
        {
            m_playerTeam = null;
            OnResetFleeSkillUseTimes = null;
            OnUnlockSkill = null;
            OnReturnSkillCD = null;
        }


        /// <summary>
        /// Runs after the field copy in Overwrite and expects other to be an LSBaseSkill. It reads
        /// behavior again from the now-copied owner and takes the level-data reference that the
        /// snapshot skips.
        /// </summary>
        public override void Overwrite_Custom(LSBase_Entity other)
        {
            //基类的逻辑处理
            base.Overwrite_Custom(other);
            LSBaseSkill cast_Struct = other as LSBaseSkill;
            if (m_Owner != null)
            {
                behavior = m_Owner.Behavior;
            }

            m_levelBaseData = cast_Struct.m_levelBaseData;
        }


        /// <summary>
        /// Copies every snapshot field from another skill. Reference members are reused and
        /// overwritten in place, created only when missing and set to null when the source is null.
        /// Afterwards base.Overwrite runs, then Overwrite_Custom, so the relinking sees the copied
        /// owner.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSBaseSkill)
            {
                LSBaseSkill other_struct = other as LSBaseSkill;
                m_nSkillID = other_struct.m_nSkillID;
                m_nCurrCoolDownTime = other_struct.m_nCurrCoolDownTime;
                m_nMaxCDTime = other_struct.m_nMaxCDTime;
                // The same null-or-overwrite-in-place pattern repeats for each FrameCast field
                // below.
                if (other_struct.m_nDecreaseCD == null)
                {
                    m_nDecreaseCD = null;
                }
                else
                {
                    if (m_nDecreaseCD == null) m_nDecreaseCD = new FrameCast();

                    ((FrameCast)m_nDecreaseCD).Overwrite(other_struct.m_nDecreaseCD);
                }

                if (other_struct.m_nCDTime == null)
                {
                    m_nCDTime = null;
                }
                else
                {
                    if (m_nCDTime == null) m_nCDTime = new FrameCast();

                    ((FrameCast)m_nCDTime).Overwrite(other_struct.m_nCDTime);
                }

                if (other_struct.m_nInitCDTime == null)
                {
                    m_nInitCDTime = null;
                }
                else
                {
                    if (m_nInitCDTime == null) m_nInitCDTime = new FrameCast();

                    ((FrameCast)m_nInitCDTime).Overwrite(other_struct.m_nInitCDTime);
                }

                if (other_struct.m_nCastIntervalCDTime == null)
                {
                    m_nCastIntervalCDTime = null;
                }
                else
                {
                    if (m_nCastIntervalCDTime == null) m_nCastIntervalCDTime = new FrameCast();

                    ((FrameCast)m_nCastIntervalCDTime).Overwrite(other_struct.m_nCastIntervalCDTime);
                }
                m_nManaCost = other_struct.m_nManaCost;
                m_nRageChange = other_struct.m_nRageChange;
                m_nCollectEnergyCost = other_struct.m_nCollectEnergyCost;
                m_nCollectEnergyStageCost = other_struct.m_nCollectEnergyStageCost;
                m_nCollectEnergyStage = other_struct.m_nCollectEnergyStage;
                m_nHpCost = other_struct.m_nHpCost;
                m_bIsUsable = other_struct.m_bIsUsable;
                m_nLevel = other_struct.m_nLevel;
                m_nMaxLevel = other_struct.m_nMaxLevel;
                m_nIndex = other_struct.m_nIndex;
                m_nSort = other_struct.m_nSort;
                if (other_struct.commanderDict == null)
                {
                    commanderDict = null;
                }
                else
                {
                    if (commanderDict == null) commanderDict = new System.Collections.Generic.Dictionary<int, int>();

                    GameData.GameDataExtension.Overwrite(commanderDict, other_struct.commanderDict);
                }
                m_nCommanderId = other_struct.m_nCommanderId;
                m_bNeedCDCost = other_struct.m_bNeedCDCost;
                m_bInCD = other_struct.m_bInCD;
                m_bInCastIntervalCD = other_struct.m_bInCastIntervalCD;
                m_bNeedEnergyCost = other_struct.m_bNeedEnergyCost;
                isPressTrigger = other_struct.isPressTrigger;
                m_bInTrickCD = other_struct.m_bInTrickCD;
                m_nMaxTrickCDTime = other_struct.m_nMaxTrickCDTime;
                m_nCurrTrickCoolDownTime = other_struct.m_nCurrTrickCoolDownTime;
                bWaitForTrickSkillTrigger = other_struct.bWaitForTrickSkillTrigger;
                m_bInWaitUseAgainCD = other_struct.m_bInWaitUseAgainCD;
                m_nMaxUseAgainCDTime = other_struct.m_nMaxUseAgainCDTime;
                m_nCurrUseAgainCoolDownTime = other_struct.m_nCurrUseAgainCoolDownTime;
                bWaitForUseAgainSkillTrigger = other_struct.bWaitForUseAgainSkillTrigger;
                SkillUsing = other_struct.SkillUsing;
                m_curPlayActingIndex = other_struct.m_curPlayActingIndex;
                // The owner is resolved through the snapshot helper instead of being assigned
                // directly.
                m_Owner = SnapshotHelper.Overwrite_LSEntity(m_Owner, other_struct.m_Owner);
                m_Skill = other_struct.m_Skill;
                if (other_struct.m_SkillDataByLevel == null)
                {
                    m_SkillDataByLevel = null;
                }
                else
                {
                    // Per-level data is overwritten in place, so the level check in
                    // SkillDataByLevel afterwards compares against the copied level.
                    if (m_SkillDataByLevel == null) m_SkillDataByLevel = new GameData.DynamicSkillDataByLevel();

                    ((GameData.DynamicSkillDataByLevel)m_SkillDataByLevel).Overwrite(other_struct.m_SkillDataByLevel);
                }
                beLocked = other_struct.beLocked;
                if (other_struct.SkillActingList == null)
                {
                    SkillActingList = null;
                }
                else
                {
                    if (SkillActingList == null) SkillActingList = new System.Collections.Generic.Dictionary<int, GameData.XplActTemplate.StructActTemplate>();

                    GameData.GameDataExtension.Overwrite(SkillActingList, other_struct.SkillActingList);
                }
                if (other_struct.runTimeConditionActionContainer == null)
                {
                    runTimeConditionActionContainer = null;
                }
                else
                {
                    if (runTimeConditionActionContainer == null) runTimeConditionActionContainer = new RunTimeConditionActionContainer();

                    ((RunTimeConditionActionContainer)runTimeConditionActionContainer).Overwrite(other_struct.runTimeConditionActionContainer);
                }
            }


            // The order matters: the base copy runs after this class's fields, and the custom
            // relink comes last.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        /// <summary>
        /// Signature of the OnReturnSkillCD callback, which Destroy clears.
        /// </summary>
        public delegate void Delegate_OnReturnSkillCD();
    }
}
