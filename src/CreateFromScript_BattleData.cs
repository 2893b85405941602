/*
 * Holds an entity's battle-time skill state and a small normal-attack AI script. Both take
 * snapshot copies through field-by-field Overwrite methods. LSSkillComponentData is filled by
 * InitData or InitOnGetFromPool, which sort the incoming skill seeds by id and call ParseSkill.
 * ParseSkill clears the hotkey, jump and passive tables and falls back to the entity template's
 * skill ids when no seeds were given. PutHotkey then places each active skill into the 27-slot
 * hotkey array and the jump table according to its skill kind. ai_moba3v3 re-evaluates its target
 * each time a frame counter fires and queues attack or walk events on the AI system's locomotion
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GameData;
using BattleLogic;
using DeepCopy;


namespace BattleLogic
{
    #region LSSkillComponentData
    /// <summary>
    /// Skill component of an entity. InitData must run once before the pool methods, because
    /// ResetOnRecycleByPool and Destroy clear the dictionaries and lists instead of recreating
    /// them.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSSkillComponentData : EntityComponentData
    {
        /// <summary>
        /// Seeds the entity owns, sorted by id in ResetData. ParseSkill builds it from the template
        /// when it is null, and AddLstSkills appends to it unsorted.
        /// </summary>
        private List<LSSkillSeed> lstSkills;
        /// <summary>
        /// A second copy of the same sorted seeds, made in ResetData. In this class it is otherwise
        /// only cleared and refilled by OverrideData and Overwrite.
        /// </summary>
        private List<LSSkillSeed> lst1Skills;

        /// <summary>
        /// Every skill object keyed by skill id. Destroy calls Destroy on each value here before
        /// clearing, while the active, passive and item tables are only cleared.
        /// </summary>
        private Dictionary<int, LSBaseSkill> m_dictSkillInfo;
        /// <summary>
        /// PutHotkey only places skills found in this table, and ClearAllAcitveSkillCD treats every
        /// value as an LSActiveSkill.
        /// </summary>
        private Dictionary<int, LSBaseSkill> m_dictActiveSkillInfo;
        private Dictionary<int, LSBaseSkill> m_dictPassiveSkillInfo;
        /// <summary>
        /// Item skills are exposed through GetDictItemSkillInfo; nothing in this class adds entries
        /// to it.
        /// </summary>
        private Dictionary<int, LSBaseSkill> m_dictItemSkillInfo;

        // 按键对应的技能ID
        // 在PC上nSortKey的取值范围为[0, SKL_SORT_NUM-1]; 移动设备上取值范围为[0, SKL_SORT_NUM_FOR_MB-1]
        // 即nSortKey在移动设备上是"压缩"过的
        // UI上未填充的技能栏上的技能ID，默认为-1，因为该ID对应的技能信息表格中找不到
        private int[] m_HotKey2SkillID = new int[27];

        // 技能蓄力部分相关
        ///技能蓄力特殊暂存要继续处理的数据，只有一条
        public LSSkillStorageUnitData curChargeSkill;
        
        /// <summary>
        /// Skipped by the snapshot copy. Overwrite_Custom and OverrideData instead take the other
        /// component's reference, so both components then share one object.
        /// </summary>
        [IgnoreSnapshot]
        public SkillChargeData curSkillStorageData;

        // 跳转技能, 根据大类别索引技能
        private Dictionary<int, JumpToSkillDefine> m_JumpSkillDefineDic = new Dictionary<int, JumpToSkillDefine>();        // 跳转技能Dic

        // 沉默状态，如果处于沉默状态，将无法使用所有技能
        private bool silence = false; 
        
        // 被动技能属性
        private List<DouIntUnit> m_listPassSkillAbi;
        
        // 被动技能BuffID属性
        private List<int> m_listPassSkillBuffID;

        /// <summary>
        /// Null counts as not charging; a charge unit must both exist and be flagged isInUse.
        /// </summary>
        public bool IsInChargeSkill
        {
            get { if (curChargeSkill != null && curChargeSkill.isInUse) return true; return false; }
        }
        /// <summary>
        /// Equals the length of m_HotKey2SkillID. The reset loops and GetSkillIDByHotKey use this
        /// constant, while SetHotKeySkill checks the array's own length.
        /// </summary>
        public const int MAX_SKILL_HOTKEY = 27;
        /// <summary>
        /// Copied in Overwrite through the ItemData base overwrite; ResetData, ResetOnRecycleByPool
        /// and OverrideData leave it unchanged.
        /// </summary>
        public BattleCopyItem DataCurCopyItem = null;
        /// <summary>
        /// Set by PutHotkey for SK_FASTMOVE and SK_FASTMOVE_SECOND_STAGE skills; both ids are
        /// zeroed at the start of every ResetData.
        /// </summary>
        private int m_FastMoveSkillId = 0;
        private int m_FastMoveSecondStageSkillId = 0;
        public int FastMoveSkillId { get { return m_FastMoveSkillId; } set { m_FastMoveSkillId = value; } }
        public int FastMoveSecondStageSkillId { get { return m_FastMoveSecondStageSkillId; } set { m_FastMoveSecondStageSkillId = value; } }
        // 沉默状态
        public bool Silence
        {
            set { silence = value; }
            get { return silence; }
        }

        // 即将释放的技能Id，如果值发生改变，将会在Action中进行相应的技能切换操作
        public int ToUsingSkillID
        {
            get { return toUsingSkillID; }
            set { toUsingSkillID = value; }
        }
        /// <summary>
        /// Starts as SKL_INVALID; Overwrite copies it from the source component.
        /// </summary>
        private int toUsingSkillID = GlobleDefine.SKL_INVALID;

        // 正在使用的技能Id
        public int UsingSkillID
        {
            get { return usingSkillID; }
            set { usingSkillID = value; }
        }
        /// <summary>
        /// Set back to SKL_INVALID when the component is recycled to the pool, and copied by both
        /// OverrideData and Overwrite.
        /// </summary>
        private int usingSkillID = GlobleDefine.SKL_INVALID;
        // 是否加载使用技能措施
        public bool UseSkillWarning
        {
            get { return useSkillWarning; }
            set { useSkillWarning = value; }
        }
        private bool useSkillWarning = false;
        //在空中使用技能的标记
        public bool InAirSkillState
        {
            get { return inAirSkillState; }
            set { inAirSkillState = value; }
        }
        private bool inAirSkillState = false;

        //在切换英雄期间，不能释放技能
        public bool InSwitchHeroSkillState
        {
            get { return inSwtichSkillState; }
            set { inSwtichSkillState = value; }
        }
        private bool inSwtichSkillState = false;

        /// <summary>
        /// 由于施法Entity过多而需要创建新的uid给之前的Entity
        /// </summary>
        protected int curEntitySkillUid = 0;

        public int CurEntitySkillUid
        {
            get { return curEntitySkillUid; }
            set { curEntitySkillUid = value; }
        }

        /// <summary>
        /// Creates the four skill dictionaries and both passive lists, then hands the seed object
        /// to ResetData, which reads Parent.TemplateID, so Init is called first.
        /// </summary>
        public void InitData(LSGame game, object obj, LSEntity parent)
        {
            this.Init(game, parent);
            m_dictSkillInfo = new Dictionary<int, LSBaseSkill>();
            m_dictActiveSkillInfo = new Dictionary<int, LSBaseSkill>();
            m_dictPassiveSkillInfo = new Dictionary<int, LSBaseSkill>();
            m_dictItemSkillInfo = new Dictionary<int, LSBaseSkill>();
            m_listPassSkillAbi = new List<DouIntUnit>();

            m_listPassSkillBuffID = new List<int>();
            this.ResetData(obj);
        }
        /// <summary>
        /// Zeroes the fast-move ids, then stops without parsing when TemplateID is 0. A
        /// List&lt;LSSkillSeed&gt; argument is sorted in place, so the caller's own list is
        /// reordered (ids 30,10,20 become 10,20,30). It is then copied into both seed lists. A null
        /// or other argument leaves the lists as they were, so ParseSkill may rebuild lstSkills
        /// from the template.
        /// </summary>
        void ResetData(object obj)
        {
            m_FastMoveSkillId = 0;
            m_FastMoveSecondStageSkillId = 0;
            if (Parent.TemplateID == 0) return;

            List<LSSkillSeed> temp = obj as List<LSSkillSeed>;
            // Sorting is skipped for zero or one seed, since the order cannot change.
            if (temp != null && temp.Count > 1)
            {
                temp.Sort(SortTargetListById);
            }
            if(temp != null)
            {
                lstSkills = new List<LSSkillSeed>(temp);
                lst1Skills = new List<LSSkillSeed>(temp);
            }

            ParseSkill();
        }

        /// <summary>
        /// Orders ascending by id using comparisons, not subtraction, so ids at the int extremes
        /// still compare correctly. Equal ids give 0, and List.Sort is unstable, so their relative
        /// order may change.
        /// </summary>
        private int SortTargetListById(GameData.LSSkillSeed data1, GameData.LSSkillSeed data2)
        {
            if (data1.id < data2.id)
            {
                return -1;
            }
            else if (data2.id < data1.id)
            {
                return 1;
            }
            return 0;
        }
        
        /// <summary>
        /// Clears every hotkey slot here as well, because ResetData returns before ParseSkill when
        /// TemplateID is 0, and the slots would otherwise keep the previous entity's ids.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            for (int i = 0; i < MAX_SKILL_HOTKEY; ++i)
            {
                m_HotKey2SkillID[i] = GlobleDefine.SKL_INVALID;
            }

            ResetData(param);
        }

        /// <summary>
        /// Seed lists are dropped to null so the next ResetData or ParseSkill builds them anew.
        /// Dictionaries are cleared without calling Destroy on their skill objects.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            lstSkills = null;
            lst1Skills = null;            
            m_dictSkillInfo.Clear();
            m_dictActiveSkillInfo.Clear();
            m_dictPassiveSkillInfo.Clear();
            m_dictItemSkillInfo.Clear();
            curChargeSkill = null;

            m_listPassSkillAbi.Clear();
            m_listPassSkillBuffID.Clear();
            m_JumpSkillDefineDic.Clear();
            silence = false;
            usingSkillID = GlobleDefine.SKL_INVALID;
            useSkillWarning = false;
        }
        /// <summary>
        /// Destroys each skill in m_dictSkillInfo, clears every table, then detaches Parent and
        /// game.
        /// </summary>
        public override void Destroy()
        {
            if (m_dictSkillInfo != null)
            {
                foreach (var curSkill in m_dictSkillInfo)
                {
                    curSkill.Value.Destroy();
                }
            }

            m_dictSkillInfo.Clear();
            m_dictActiveSkillInfo.Clear();
            m_dictPassiveSkillInfo.Clear();
            m_dictItemSkillInfo.Clear();
            m_listPassSkillAbi.Clear();

            m_listPassSkillBuffID.Clear();
            m_JumpSkillDefineDic.Clear();

            Parent = null;
            game = null;
        }

        /// <summary>
        /// Returns the live dictionary; changes made by callers alter this component's state
        /// directly.
        /// </summary>
        public Dictionary<int, LSBaseSkill> GetDictSkillInfo()
        {
            return m_dictSkillInfo;
        }

        /// <summary>
        /// Ends the cooldown of each active skill; every value here is expected to be an
        /// LSActiveSkill.
        /// </summary>
        public void ClearAllAcitveSkillCD()
        {
            if (m_dictActiveSkillInfo != null)
            {
                foreach (var curSkill in m_dictActiveSkillInfo)
                {
                    (curSkill.Value as LSActiveSkill).EndCoolDown();
                }
            }
        }

        /// <summary>
        /// For a duplicate id, the existing skill is kept and false is returned, so a second
        /// registration never replaces the first.
        /// </summary>
        public bool AddDictSkillInfo(int skillID, LSBaseSkill skill)
        {
            if (!m_dictSkillInfo.ContainsKey(skillID))
            {
                m_dictSkillInfo.Add(skillID, skill);
                return true;
            }
            return false;
        }

        public Dictionary<int, LSBaseSkill> GetDictActiveSkillInfo()
        {
            return m_dictActiveSkillInfo;
        }

        /// <summary>
        /// Same first-wins rule as AddDictSkillInfo, applied to the active table.
        /// </summary>
        public bool AddDictActiveSkillInfo(int skillID, LSBaseSkill skill)
        {
            if (!m_dictActiveSkillInfo.ContainsKey(skillID))
            {
                m_dictActiveSkillInfo.Add(skillID, skill);
                return true;
            }
            return false;
        }

        public Dictionary<int, LSBaseSkill> GetDictPassiveSkillInfo()
        {
            return m_dictPassiveSkillInfo;
        }

        /// <summary>
        /// Same first-wins rule, applied to the passive table.
        /// </summary>
        public bool AddDictPassiveSkillInfo(int skillID, LSBaseSkill skill)
        {
            if (!m_dictPassiveSkillInfo.ContainsKey(skillID))
            {
                m_dictPassiveSkillInfo.Add(skillID, skill);
                return true;
            }
            return false;
        }

        public Dictionary<int, LSBaseSkill> GetDictItemSkillInfo()
        {
            return m_dictItemSkillInfo;
        }

        public Dictionary<int, JumpToSkillDefine> GetJumpSkillDefineDic()
        {
            return m_JumpSkillDefineDic;
        }

        /// <summary>
        /// Indexes at or past the array length are ignored silently instead of throwing.
        /// </summary>
        public void SetHotKeySkill(int sort, int changeSkillID)
        {
            if (sort < m_HotKey2SkillID.Length)
            {
                m_HotKey2SkillID[sort] = changeSkillID;
            }
        }

        #region 被动技能


        /// <summary>
        /// 被动技能属性
        /// </summary>
        /// <returns></returns>
        public List<DouIntUnit> GetPassiveAbiList()
        {
            return m_listPassSkillAbi;
        }

        /// <summary>
        /// 被动技能BuffID
        /// </summary>
        /// <returns></returns>
        public List<int> GetPassiveBuffList()
        {
            return m_listPassSkillBuffID;
        }

        #endregion
        
        /// <summary>
        /// 获取实体拥有的技能
        /// </summary>
        /// <returns></returns>
        public List<LSSkillSeed> GetLstSkills()
        {
            return this.lstSkills;
        }

        /// <summary>
        /// Builds a bracketed id list with a trailing comma: ids 10 and 20 give "[10,20,]".
        /// lstSkills must be non-null here.
        /// </summary>
        public string PrintLstSkill()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            for (int i = 0; i < this.lstSkills.Count; ++i)
            {
                builder.Append(this.lstSkills[i].id);
                builder.Append(",");
            }
            builder.Append("]");
            return builder.ToString();
        }
                
        /// <summary>
        /// Appends without re-sorting, so ids added here can break the ascending order that
        /// ResetData set up.
        /// </summary>
        public void AddLstSkills(LSSkillSeed skillSeed)
        {
            this.lstSkills.Add(skillSeed);
        }

        /// <summary>
        /// 通用函数，用于从技能表（已读取，并划分好大类）解析技能，添加进技能列表
        /// </summary>
        private void ParseSkill() 
        {
            // Every call starts from an empty state: all slots become SKL_INVALID, and the jump
            // and passive tables are emptied.
            for (int i = 0; i < MAX_SKILL_HOTKEY; ++i)
            {
                m_HotKey2SkillID[i] = GlobleDefine.SKL_INVALID;
            }
            m_JumpSkillDefineDic.Clear();
            m_listPassSkillAbi.Clear();
            m_listPassSkillBuffID.Clear();
                        
            // The template is used only when ResetData supplied no seed list. It takes the skill
            // ids for the entity's current weapon index and wraps each id in a seed at level 1.
            if (lstSkills == null)
            {
                // 解析实体模板历史遗留下来的技能数据
                EntityTplData tplData = this.entityTempData.GetEntityTempByID(Parent.TemplateID);
                // A missing template or missing skill table yields an empty list, leaving
                // lstSkills empty but non-null. dicListSkill is indexed by WeaponIndex directly.
                List<int> tempSkillList = tplData == null || tplData.dicListSkill == null ? new List<int>() : tplData.dicListSkill[Parent.Attribute.WeaponIndex];
                lstSkills = new List<LSSkillSeed>();
                for (int i = 0; i < tempSkillList.Count; ++i)
                {
                    LSSkillSeed tempseed = new LSSkillSeed();
                    tempseed.id = tempSkillList[i];
                    tempseed.level = 1;
                    lstSkills.Add(tempseed);
                }
            }
        }

        /// <summary>
        /// Places an active skill into a hotkey slot chosen by its kind; unknown ids, and kinds
        /// without a case, are ignored. Fixed kinds go to fixed slots and overwrite the slot, for
        /// example SK_DODGE to 7 and SK_TALENT to 24. SK_SKILL and SK_JUMP use the skill's own sort
        /// index instead.
        /// </summary>
        public void PutHotkey(int nSkillID, SkillLevelBaseData skillData = null)
        {
            LSBaseSkill skill = null;
            m_dictActiveSkillInfo.TryGetValue(nSkillID, out skill);
            if (null == skill)
                return;

            eSkillKind type = skill.GetSkillKind();
            int nPutIndex = 0;
            switch (type)
            {
                case eSkillKind.SK_ATTACK://普通攻击
                    nPutIndex = skill.GetSkillSort();
                    // Only a normal attack whose sort is 0 takes slot 0; a normal attack with any
                    // other sort is not placed.
                    if (nPutIndex == 0)
                        SetHotKeySkill(nPutIndex, nSkillID);
                    break;
                case eSkillKind.SK_SKILL_CHARGE://可蓄力的技能侧义普通攻击
                    nPutIndex = 20;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    break;
                case eSkillKind.SK_SKILL://主动技能
                    // Without skillData, nPutIndex stays 0, so neither the hotkey nor the jump
                    // table below is touched.
                    if (skillData != null)
                    {
                        nPutIndex = skill.GetSkillSort();
                        // A sort of -1 means the skill has no slot, so the method returns before
                        // reaching the jump table.
                        if (nPutIndex == -1)
                        {
                            return;
                        }
                        // Fills the slot only when it currently reads 0, so an occupied slot is
                        // kept. The jump entry below is still updated for any nonzero sort.
                        if (GetSkillIDByHotKey(nPutIndex) == 0)
                            SetHotKeySkill(nPutIndex, nSkillID);
                    }

                    // Creates or updates the entry's nSkill for this sort. An nJumpSkill already
                    // stored by an SK_JUMP skill with the same sort stays intact.
                    if (nPutIndex != 0)
                    {
                        if (!GetJumpSkillDefineDic().ContainsKey(nPutIndex))
                        {
                            JumpToSkillDefine define = new JumpToSkillDefine();
                            define.nSkill = nSkillID;
                            GetJumpSkillDefineDic()[nPutIndex] = define;
                        }
                        else
                        {
                            GetJumpSkillDefineDic()[nPutIndex].nSkill = nSkillID;
                        }
                    }
                    break;
                case eSkillKind.SK_BUFF://buff技能
                case eSkillKind.SK_FX_SKILL:// 一键特效技能显示在技能为之一
                case eSkillKind.SK_Copy_Skill://复刻技能
                    // These three kinds share slot 5, so the last one put with skillData wins.
                    if (skillData != null)
                    {
                        SetHotKeySkill(5, nSkillID);
                    }
                    break;
                case eSkillKind.SK_RUN:
                    nPutIndex = 22;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    break;
                case eSkillKind.SK_DODGE:
                    nPutIndex = 7;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    break;
                case eSkillKind.SK_FASTMOVE:
                    nPutIndex = 8;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    // Also recorded in FastMoveSkillId; slot 8 and the id are set together.
                    FastMoveSkillId = nSkillID;
                    break;
                case eSkillKind.SK_FASTMOVE_SECOND_STAGE:
                    nPutIndex = 9;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    // The second stage uses slot 9 and its own id field.
                    FastMoveSecondStageSkillId = nSkillID;
                    break;
                case eSkillKind.SK_SKILL_ERUPT://蓄力爆发技能
                    nPutIndex = 23;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    break;
                case eSkillKind.SK_TALENT://天赋技能
                    nPutIndex = 24;
                    SetHotKeySkill(nPutIndex, nSkillID);
                    break;
                case eSkillKind.SK_JUMP://跳转类技能，目前只用于pk得3场目标锁定技能
                    // SK_JUMP sets no hotkey. It only fills nJumpSkill in the entry for its sort,
                    // so it pairs with an SK_SKILL of the same sort whichever is put first.
                    nPutIndex = skill.GetSkillSort();
                    if (!GetJumpSkillDefineDic().ContainsKey(nPutIndex))
                    {
                        JumpToSkillDefine define = new JumpToSkillDefine();
                        define.nJumpSkill = nSkillID;
                        GetJumpSkillDefineDic()[nPutIndex] = define;
                    }
                    else
                    {
                        GetJumpSkillDefineDic()[nPutIndex].nJumpSkill = nSkillID;
                    }
                    break;
            }
        }

        /// <summary>
        /// Indexes outside 0..26, such as -1 or 27, return SKL_INVALID instead of throwing.
        /// </summary>
        public int GetSkillIDByHotKey(int nHotKeyIndex)
        {
            if (nHotKeyIndex < 0 || nHotKeyIndex >= MAX_SKILL_HOTKEY)
                return GlobleDefine.SKL_INVALID;
            return m_HotKey2SkillID[nHotKeyIndex];
        }
        #region custom
        /// <summary>
        /// Runs at the end of Overwrite. The cast assumes other is an LSSkillComponentData;
        /// curSkillStorageData then shares the source's reference, because the snapshot copy skips
        /// that field.
        /// </summary>
        public override void Overwrite_Custom(EntityComponentData other)
        {
            base.Overwrite_Custom(other);
            // 拷贝蓄力相关ui表现数据，加载的时候不方便初始化所以这里直接拷贝
            curSkillStorageData = (other as LSSkillComponentData).curSkillStorageData;
        }
        #endregion

        #region 数据对象
        /// <summary>
        /// Resolved through the DataLayer singleton on every access; ParseSkill uses it to look up
        /// the entity template.
        /// </summary>
        private GameData.EntityTempData entityTempData { get { return GameData.DataLayer.Instance.entityTempData; } }
        private GameData.BuddyStarData buddyStarData { get { return GameData.DataLayer.Instance.buddyStartData; } }

        #endregion

        #region ISavable interface implementation
        #region Restore
        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="componentData"></param>
        public override void OverrideData(EntityComponentData componentData)
        {
            // Seed lists are refilled with the source's seed references, not clones, and only when
            // the source's lstSkills is non-null. This side's lstSkills must already exist.
            // lst1Skills is refilled only if this side already has one.
            LSSkillComponentData skillComponent = componentData as LSSkillComponentData;

            if (skillComponent.lstSkills != null)
            {
                lstSkills.Clear();
                for (int i = 0; i < skillComponent.lstSkills.Count; ++i)
                {
                    LSSkillSeed tempSeed = skillComponent.lstSkills[i];
                    lstSkills.Add(tempSeed);
                }

                if (lst1Skills != null)
                {
                    lst1Skills.Clear();
                    for (int j = 0; j < skillComponent.lst1Skills.Count; ++j)
                    {
                        LSSkillSeed tempSeed = skillComponent.lst1Skills[j];
                        lst1Skills.Add(tempSeed);
                    }
                }
            }

            // Loops over the source's length, so both hotkey arrays are expected to hold the same
            // 27 slots.
            for (int i = 0; i < skillComponent.m_HotKey2SkillID.Length; ++i )
            {
                m_HotKey2SkillID[i] = skillComponent.m_HotKey2SkillID[i];
            }
            #region 自定义

            silence = skillComponent.silence;
            usingSkillID = skillComponent.usingSkillID;
            useSkillWarning = skillComponent.useSkillWarning;
            this.InAirSkillState = skillComponent.InAirSkillState;
            this.inSwtichSkillState = skillComponent.inSwtichSkillState;
            this.CurEntitySkillUid = skillComponent.CurEntitySkillUid;

            // A null source charge leaves this side's curChargeSkill as it was; otherwise a fresh
            // unit is built and filled from the source.
            if (skillComponent.curChargeSkill != null)
            {
                curChargeSkill = new LSSkillStorageUnitData();
                curChargeSkill.OverrideData(skillComponent.curChargeSkill);
            }
            // 拷贝蓄力相关ui表现数据，加载的时候不方便初始化所以这里直接拷贝
            curSkillStorageData = skillComponent.curSkillStorageData;

            // Only skills already present here take on the source's state. Skills only in the
            // source are not added, and skills only here are kept unchanged.
            foreach (var pair in skillComponent.m_dictSkillInfo)
            {
                if (m_dictSkillInfo.ContainsKey(pair.Key)) 
                { 
                    m_dictSkillInfo[pair.Key].OverrideData(pair.Value); 
                } 
            } 

            #endregion
        }
        #endregion

        #region Save
        #endregion
        #endregion
        #region Overwrite

        /// <summary>
        /// Mirrors another component field by field for snapshot restore, and does nothing when
        /// LSBase.HasOverwrite reports this object. For each reference field, a null source sets
        /// null. Otherwise the target instance is created if missing and then overwritten in place,
        /// so existing instances are reused. The base copy and Overwrite_Custom run whatever type
        /// other has.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSSkillComponentData)
            {
                LSSkillComponentData temp = other as LSSkillComponentData;
            if (temp.lstSkills == null)
            { this.lstSkills = (System.Collections.Generic.List<LSSkillSeed>)null; }
            else
            {
                if (this.lstSkills == null) this.lstSkills = new System.Collections.Generic.List<LSSkillSeed>();
                GameData.GameDataExtension.Overwrite(this.lstSkills, temp.lstSkills);
            }
            if (temp.lst1Skills == null)
            { this.lst1Skills = (System.Collections.Generic.List<LSSkillSeed>)null; }
            else
            {
                if (this.lst1Skills == null) this.lst1Skills = new System.Collections.Generic.List<LSSkillSeed>();
                GameData.GameDataExtension.Overwrite(this.lst1Skills, temp.lst1Skills);
            }
            if (temp.m_dictSkillInfo == null)
            { this.m_dictSkillInfo = (System.Collections.Generic.Dictionary<int, LSBaseSkill>)null; }
            else
            {
                if (this.m_dictSkillInfo == null) this.m_dictSkillInfo = new System.Collections.Generic.Dictionary<int, LSBaseSkill>();
                BattleLogicExtension.Overwrite(this.m_dictSkillInfo, temp.m_dictSkillInfo);
            }
            if (temp.m_dictActiveSkillInfo == null)
            { this.m_dictActiveSkillInfo = (System.Collections.Generic.Dictionary<int, LSBaseSkill>)null; }
            else
            {
                if (this.m_dictActiveSkillInfo == null) this.m_dictActiveSkillInfo = new System.Collections.Generic.Dictionary<int, LSBaseSkill>();
                BattleLogicExtension.Overwrite(this.m_dictActiveSkillInfo, temp.m_dictActiveSkillInfo);
            }
            if (temp.m_dictPassiveSkillInfo == null)
            { this.m_dictPassiveSkillInfo = (System.Collections.Generic.Dictionary<int, LSBaseSkill>)null; }
            else
            {
                if (this.m_dictPassiveSkillInfo == null) this.m_dictPassiveSkillInfo = new System.Collections.Generic.Dictionary<int, LSBaseSkill>();
                BattleLogicExtension.Overwrite(this.m_dictPassiveSkillInfo, temp.m_dictPassiveSkillInfo);
            }
            if (temp.m_dictItemSkillInfo == null)
            { this.m_dictItemSkillInfo = (System.Collections.Generic.Dictionary<int, LSBaseSkill>)null; }
            else
            {
                if (this.m_dictItemSkillInfo == null) this.m_dictItemSkillInfo = new System.Collections.Generic.Dictionary<int, LSBaseSkill>();
                BattleLogicExtension.Overwrite(this.m_dictItemSkillInfo, temp.m_dictItemSkillInfo);
            }
            if (temp.curChargeSkill == null)
            { this.curChargeSkill = (LSSkillStorageUnitData)null; }
            else
            {
                if (this.curChargeSkill == null) this.curChargeSkill = new LSSkillStorageUnitData();
                this.curChargeSkill.Overwrite(temp.curChargeSkill);
            }
            // ignore this.curSkillStorageData
            if (temp.m_listPassSkillAbi == null)
            { this.m_listPassSkillAbi = (System.Collections.Generic.List<GameData.DouIntUnit>)null; }
            else
            {
                if (this.m_listPassSkillAbi == null) this.m_listPassSkillAbi = new System.Collections.Generic.List<GameData.DouIntUnit>();
                GameData.GameDataExtension.Overwrite(this.m_listPassSkillAbi, temp.m_listPassSkillAbi);
            }
            if (temp.m_listPassSkillBuffID == null)
            { this.m_listPassSkillBuffID = (System.Collections.Generic.List<int>)null; }
            else
            {
                if (this.m_listPassSkillBuffID == null) this.m_listPassSkillBuffID = new System.Collections.Generic.List<int>();
                GameData.GameDataExtension.Overwrite(this.m_listPassSkillBuffID, temp.m_listPassSkillBuffID);
            }
            if (temp.m_HotKey2SkillID == null)
            { this.m_HotKey2SkillID = (int[])null; }
            else
            {
                // The array is reallocated only when the lengths differ; a 27-slot source into a
                // 27-slot target reuses the existing array.
                if (this.m_HotKey2SkillID == null || this.m_HotKey2SkillID.Length != temp.m_HotKey2SkillID.Length) this.m_HotKey2SkillID = new int[temp.m_HotKey2SkillID.Length];
                GameData.GameDataExtension.Overwrite(this.m_HotKey2SkillID, temp.m_HotKey2SkillID);
            }
            if (temp.m_JumpSkillDefineDic == null)
            { this.m_JumpSkillDefineDic = (System.Collections.Generic.Dictionary<int, GameData.JumpToSkillDefine>)null; }
            else
            {
                if (this.m_JumpSkillDefineDic == null) this.m_JumpSkillDefineDic = new System.Collections.Generic.Dictionary<int, GameData.JumpToSkillDefine>();
                GameData.GameDataExtension.Overwrite(this.m_JumpSkillDefineDic, temp.m_JumpSkillDefineDic);
            }
            // ignore this.curSkillStorageData
            this.m_FastMoveSkillId = temp.m_FastMoveSkillId;
            this.m_FastMoveSecondStageSkillId = temp.m_FastMoveSecondStageSkillId;
            this.silence = temp.silence;
            this.toUsingSkillID = temp.toUsingSkillID;
            this.usingSkillID = temp.usingSkillID;
            this.useSkillWarning = temp.useSkillWarning;
            this.inAirSkillState = temp.inAirSkillState;
            this.inSwtichSkillState = temp.inSwtichSkillState;
            this.curEntitySkillUid = temp.curEntitySkillUid;
            if (temp.DataCurCopyItem == null)
            { this.DataCurCopyItem = (GameData.BattleCopyItem)null; }
            else
            {
                // The copy goes through the ItemData base Overwrite, so only the fields that
                // method handles are carried over.
                if (this.DataCurCopyItem == null) this.DataCurCopyItem = new GameData.BattleCopyItem();
                ((GameData.ItemData)this.DataCurCopyItem).Overwrite((GameData.ItemData)temp.DataCurCopyItem);
            }
            }
            // Runs after the type-specific block even when other is not an LSSkillComponentData;
            // Overwrite_Custom follows and shares curSkillStorageData.
            base.Overwrite(other);
            #region custom
            this.Overwrite_Custom(other);
            #endregion
        }
        #endregion

    }

    #endregion

    #region LSAI
    /// <summary>
    /// State that re-checks its target each time deltaTime frames pass. It queues either a normal
    /// attack plus a random stand time, or a run toward the best attack position.
    /// </summary>
    [DeepCopy.Snapshot]
    public class ai_moba3v3 : LSAIScript
    {
        /// <summary>
        /// Records the last queued order, so an unchanged in-range target triggers one attack
        /// sequence until the status changes.
        /// </summary>
        private enum Status
        {
            None,
            Move,
            Attack,
        }

        private GameData.Counter timeCounter;

        /// <summary>
        /// Constructs one instance through each non-default constructor with null or zero
        /// arguments, and discards the instances.
        /// </summary>
        public static void RegisteCtor()
        {
            ai_moba3v3 cookieAI = new ai_moba3v3(null); 
            ai_moba3v3 cookieAI1 = new ai_moba3v3(null, 0, null);
            ai_moba3v3 cookieAI2 = new ai_moba3v3(null, 0, null, null);
        }
        /// <summary>
        /// Integer arithmetic on LS_FRAME_RATE: a rate of 30 gives 30*7/30 = 7 frames, and a rate
        /// of 15 gives 105/30 = 3.
        /// </summary>
        private readonly int deltaTime = LSDefine.LS_FRAME_RATE * 7 / 30;
        private LSEntity lastTarget = null;
        private Status status = Status.None;
        public ai_moba3v3() : base() { }
        public ai_moba3v3(LSGame game) : base(game) { }
        public ai_moba3v3(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }
        public ai_moba3v3(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem) : base(game, stateid, parent, baseAISystem) { }

        /// <summary>
        /// The counter is created with deltaTime before the base initialization runs.
        /// </summary>
        protected override void OnStateInit()
        {
            this.timeCounter = new GameData.Counter(this.deltaTime);
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {

        }

        /// <summary>
        /// Each time the counter fires, it is re-armed with the same interval before the target
        /// check, so checks keep repeating.
        /// </summary>
        protected override void OnUpdate()
        {
            if (this.timeCounter.Update())
            {
                this.timeCounter.Reset(this.deltaTime);
                this.PresentEnemy();
            }
        }

        protected override void OnStateEnd()
        {

        }

        private void PresentEnemy()
        {
            AddEvent(RegisterTarget());
        }

        /// <summary>
        /// Picks a target but then forces the new-event path, so an attack or move order is issued
        /// even when the target is unchanged.
        /// </summary>
        protected override void NewAction()
        {
            RegisterTarget();
            AddEvent(true);
        }

        /// <summary>
        /// Returns true only when the tracked target changes. With no previous target, it prepares
        /// the normal attack and picks one. A previous target still reported present is set again
        /// and yields false. Otherwise a fresh pick counts as new only if it differs from the old
        /// one.
        /// </summary>
        private bool RegisterTarget()
        {
            bool isNewEvent = false;
            if (lastTarget == null)
            {
                m_AISystem.PrepareNormalAttack();
                m_AISystem.RegisterTarget(GameData.LSTargetingMethodType.ATTACK_TARGET);
                this.lastTarget = m_AISystem.GetTarget();
                isNewEvent = true;
            }
            else
            {
                if (m_AISystem.IsPresentEnemy(lastTarget))
                {
                    m_AISystem.SetTarget(lastTarget);
                    isNewEvent = false;
                }
                else
                {
                    m_AISystem.RegisterTarget(GameData.LSTargetingMethodType.ATTACK_TARGET);
                    // If targeting returns the same entity, lastTarget is kept and false is
                    // returned.
                    if (lastTarget != m_AISystem.GetTarget())
                    {
                        this.lastTarget = m_AISystem.GetTarget();
                        isNewEvent = true;
                    }
                }
            }
            return isNewEvent;
        }

        /// <summary>
        /// On a new target, a target in normal range gets an attack order: face it, queue the
        /// normal attack skill event and a stand event, then apply them. The stand time comes from
        /// the game's random Range between _engageStandTime and _engageStandTimeRange. Out of
        /// range, it queues a run to the best attack position. On an unchanged target, only the
        /// in-range attack can be issued.
        /// </summary>
        private void AddEvent(bool isNewEvent)
        {
            if (isNewEvent)
            {
                if (m_AISystem.IsTargetInNormalRange())
                {
                    status = Status.Attack;
                    m_AISystem.FaceTarget();
                    m_AISystem.LocomotionState.AddSkillEvent(124, m_AISystem.m_NormalAttackID);
                    m_AISystem.LocomotionState.AddEvent(123, Parent.EntityWorld.GameRandom.Range(m_AISystem._engageStandTime, m_AISystem._engageStandTimeRange));
                    m_AISystem.LocomotionState.UpdateEvent();
                }
                else
                {
                    status = Status.Move;
                    LSVector bestRange;
                    // The best range for the normal attack feeds GetBestAttackPosition, which
                    // gives the walk destination.
                    m_AISystem.GetSkillAttackBestRange(m_AISystem.m_NormalAttackID, out bestRange);
                    m_AISystem.LocomotionState.AddWalkEvent(125, m_AISystem.GetBestAttackPosition(bestRange, true), GameData.LSPace.RUN, 0, true);
                    m_AISystem.LocomotionState.UpdateEvent();
                }
            }
            else
            {
                // Without the status check, an attack would be queued again on every evaluation
                // while the same target stayed in range. A Move status switches to Attack once the
                // target is reached.
                if (status != Status.Attack && m_AISystem.IsTargetInNormalRange())
                {
                    status = Status.Attack;
                    m_AISystem.FaceTarget();
                    m_AISystem.LocomotionState.AddSkillEvent(124, m_AISystem.m_NormalAttackID);
                    m_AISystem.LocomotionState.AddEvent(123, Parent.EntityWorld.GameRandom.Range(m_AISystem._engageStandTime, m_AISystem._engageStandTimeRange));
                    m_AISystem.LocomotionState.UpdateEvent();
                }
            }
        }
        #region custom

        #endregion

        #region Overwrite

        /// <summary>
        /// Copies the counter, tracked target and status, and does nothing if HasOverwrite reports
        /// this object. lastTarget goes through SnapshotHelper.Overwrite_LSEntity instead of plain
        /// assignment, and the base copy and custom hook always follow.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is ai_moba3v3)
            {
                ai_moba3v3 temp = other as ai_moba3v3;
            if (temp.timeCounter == null)
            { this.timeCounter = (GameData.Counter)null; }
            else
            {
                if (this.timeCounter == null) this.timeCounter = new GameData.Counter();
                this.timeCounter.Overwrite(temp.timeCounter);
            }
            this.lastTarget = SnapshotHelper.Overwrite_LSEntity(this.lastTarget, temp.lastTarget);
            this.status = temp.status;
            }
            base.Overwrite(other);
            #region custom
            this.Overwrite_Custom(other);
            #endregion
        }
        #endregion

    }
    #endregion

}
