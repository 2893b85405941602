/*
 * Holds the per-attack damage record used by battle logic and the pooled objects that carry it
 * through delayed and repeated hits. LSDamageData is a struct. Its energy helpers cap how much
 * energy the whole attack and each target id may add, and its combo flags mark which hit indexes
 * already ran. LSHitDelayInter and LSHitCountInter each embed a copy of it and are handed out by a
 * fixed pool and a growing pool that track use through bUse. Several classes offer Overwrite and
 * VerifyOverwrite. Overwrite copies state from another instance unless OverwriteManager already
 * reports this one. VerifyOverwrite reports each differing field under a path string. LSGameModel,
 * LSMissileLaunchingParam and sPathNode are plain data holders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameData;
using static GameData.XplCommon;
using GFramework;

namespace BattleLogic
{
    /// <summary>
    /// Value type, so assignment copies every field, but the lists, dictionaries and arrays inside
    /// are references. Copies made by OverrideData or by plain assignment share them, and clearing
    /// a list through one copy empties it for all. Reset it with Initialize in place or by
    /// assigning Clear.
    /// </summary>
    public struct LSDamageData
    {
        public AttackPhysEffect sPhysData;
        public Dictionary<int, AttackPhysEffect> dict_sPhysData;

        /// <summary>
        /// Carries IgnoreSnapshotAttribute; both Initialize and Clear set it to null.
        /// </summary>
        [IgnoreSnapshotAttribute]
        public System.Collections.Generic.List<protocol.ItemEffInfo> copyItemTalentList;

        public SAttackPower sAttackPower;
        public eSkillClass skillClass;
        public int nCurIndex;
        public string sAttackIndex;
        public int nHurtBodyPercent;//受伤比例 [-1,budd.body.bodyMaxHp / skill.bodyMaxHurt]
        public int HitMaxCount;
        /// <summary>
        /// One byte per hit, read by IsCurHitCountDamageActive with nHitAddCount as a 1-based
        /// index. A byte above zero marks that hit as dealing damage, and a null array means every
        /// hit does.
        /// </summary>
        public byte[] damageActives;
        public int nBuffID;
        public int nSkillID;
        public long nNoSkillAttackPower;
        public int nNoSkillAttackWeight;
        public int nEntitySkillUid;
        public int nSkillLevel;
        public int nSkillSort;//第几次连击
        public int nHitAddCount;//伤害状态
        public int nMultipleAttack;//多人合击的战车ID
        public bool IsForbidEscape;//该次伤害是否禁止破招
        public int forbidEscapeTime;//禁止破招持续时间
        public List<int> PhysEffectDamageIndex;

        public List<LSHitCountInter> listCountInter;           //连击列表 [7.13 add 连击出来比较慢，分帧处理]
        public List<LSHitDelayInter> listCounHitDelaytInter; 
        public eSkillKind skillKind;


        public bool bAutoClear;
        public int nHurtInterval;
        public int nHitDelayFrame;

        public int nAttackerPosX;
        public bool bUniqueAttMaxThrow;//独门武器角色一次伤害只出一个极限抛伤害

        public bool bGroundAttack;
        /// <summary>
        /// Sized LSDefine.MAX_ATTACK_COUND by both reset paths; the flag helpers ignore indexes
        /// outside that range.
        /// </summary>
        public byte[] comboAdd_executed;//0:not execute;//>0:execute;

        /// <summary>
        /// Energy already granted per target id during this attack. AddBehitEnergyDic sums into it,
        /// and CheckBehitAddEnergyDic compares it against sAttackPower.nAddBeHitEnergyMax. In
        /// gc_type mode it may be null until the first add creates it from DicPool.
        /// </summary>
        public Dictionary<long, int> dicHitAddEnergy;     
        /// <summary>
        /// Running energy total for this attack across all hits. AddHitEnergy raises it, and
        /// CheckHitAddEnergy tests it against the cap.
        /// </summary>
        public int  HitAddEngergyTotal;


        /// <summary>
        /// Blue-energy counterpart of dicHitAddEnergy, capped by the game config value
        /// m_nBeHitAddEnergy rather than by sAttackPower.
        /// </summary>
        public Dictionary<long, int> dicHitAddBlueEnergy;
        public int HitAddBlueEngergyTotal;

        /// <summary>
        /// Reads through to sAttackPower.buffIDList, so it is null whenever sAttackPower is, and
        /// changes to the list land in the attack power object.
        /// </summary>
        public List<int> BuffIDList
        {
            get
            {
                if(sAttackPower!=null)
                    return sAttackPower.buffIDList;
                return null;
            }
        }
        public STwinkleData twinkleData;

        #region 初始化

        /// <summary>
        /// Resets in place, unlike Clear, which builds a new value. It leaves the list fields null
        /// instead of allocating them. It does not touch nNoSkillAttackPower, nNoSkillAttackWeight,
        /// nEntitySkillUid, nMultipleAttack, IsForbidEscape or forbidEscapeTime, which keep their
        /// previous values.
        /// </summary>
        public void Initialize()
        {
            sPhysData = null;
            sAttackPower = null;
            skillClass = eSkillClass.Default;
            nCurIndex = 0;
            HitMaxCount = 1;
            damageActives = null;
            // Both reset paths start nSkillID and nBuffID at -1, and HitMaxCount, nSkillLevel and
            // nHitAddCount at 1.
            nSkillID = -1;
            nBuffID = -1;
            nSkillLevel = 1;
            nSkillSort = 0;
            nHitAddCount = 1;
            sAttackIndex = null;
            nHurtBodyPercent = 0;           
            dict_sPhysData = null;
            PhysEffectDamageIndex = null;
            listCountInter = null;
            listCounHitDelaytInter = null;
            skillKind = eSkillKind.Unknown;
            bAutoClear = false;
            nHurtInterval = 0;
            nHitDelayFrame = 0;
            nAttackerPosX = 0;
            bUniqueAttMaxThrow = false;
            bGroundAttack = false;

            // A fresh array on each reset, so an earlier copy of this struct keeps its own flags
            // rather than seeing them cleared.
            comboAdd_executed = new byte[LSDefine.MAX_ATTACK_COUND];

            // With gc_type on, both dictionaries are passed by ref to DicPool.Destroy, and the Add
            // helpers create them again on demand. With it off, new ones are allocated on every
            // reset.
            if (OptimizationSwitch.gc_type)
            {
                DicPool<long,int >.Destroy(ref dicHitAddBlueEnergy);
                DicPool<long,int >.Destroy(ref dicHitAddEnergy);
            }
            else
            {
                dicHitAddEnergy = new Dictionary<long, int>();
                dicHitAddBlueEnergy = new Dictionary<long, int>();
            }
            HitAddEngergyTotal = 0;
            HitAddBlueEngergyTotal = 0;
            copyItemTalentList = null;
            twinkleData = null;
        }
        #endregion
        /// <summary>
        /// Builds a multi-line dump of the identifying and counter fields, the hit action names of
        /// sPhysData when present, and each buff id. Explicit marker lines appear when the buff
        /// list is null or empty.
        /// </summary>
        public string LogString()
        {
            System.Text.StringBuilder builder = new StringBuilder();
            builder.AppendFormat("nSkillID:{0}\n",nSkillID);
            builder.AppendFormat("nBuffID:{0}\n", nBuffID);
            builder.AppendFormat("nCurIndex:{0}\n", nCurIndex);
            builder.AppendFormat("sAttackIndex:{0}\n", sAttackIndex);
            builder.AppendFormat("nHurtBodyPercent:{0}\n", nHurtBodyPercent);
            builder.AppendFormat("HitMaxCount:{0}\n", HitMaxCount);
            builder.AppendFormat("nNoSkillAttackPower:{0}\n", nNoSkillAttackPower);
            builder.AppendFormat("nNoSkillAttackWeight:{0}\n", nNoSkillAttackWeight);
            builder.AppendFormat("nEntitySkillUid:{0}\n", nEntitySkillUid);
            builder.AppendFormat("nSkillLevel:{0}\n", nSkillLevel);
            builder.AppendFormat("nSkillSort:{0}\n", nSkillSort);
            builder.AppendFormat("nHitAddCount:{0}\n", nHitAddCount);
            builder.AppendFormat("nMultipleAttack:{0}\n", nMultipleAttack);
            builder.AppendFormat("IsForbidEscape:{0}\n", IsForbidEscape);
            builder.AppendFormat("forbidEscapeTime:{0}\n", forbidEscapeTime);
            // Prints "null" or an empty value; the detail lines below only appear when sPhysData
            // exists.
            builder.AppendFormat("sPhysData:{0}\n", sPhysData == null ? "null" : "");
            if (sPhysData != null)
            {
                builder.AppendFormat("sPhysData m_nindex:{0}\n", sPhysData.m_nindex);
                builder.AppendFormat("sPhysData m_strHitAct:{0}\n", sPhysData.m_strHitAct);
                builder.AppendFormat("sPhysData m_strHitAirAct:{0}\n", sPhysData.m_strHitAirAct);
                builder.AppendFormat("sPhysData m_strHitLayAct:{0}\n", sPhysData.m_strHitLayAct);
                builder.AppendFormat("sPhysData m_strHitCatchAct:{0}\n", sPhysData.m_strHitCatchAct);
            }
            if (BuffIDList != null)
            {
                if (BuffIDList.Count > 0)
                {
                    for (int i = 0; i < BuffIDList.Count;++i)
                    {
                        builder.AppendFormat("BuffIDList[{0}]:{1}\n", i, BuffIDList[i]);
                    }
                }
                else
                {
                    builder.AppendFormat("BuffIDList Count == 0;\n");
                }
            }
            else
            {
                builder.AppendFormat("BuffIDList == null;\n");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Each read builds a brand-new value with new lists and a new combo array, so two reads
        /// never share storage. The local is a struct that is never constructed, so C# requires
        /// every field to be assigned before it is returned. Any new field added to the struct must
        /// also be set here, or this getter will not compile.
        /// </summary>
        public static LSDamageData Clear
        {
            get
            {
                LSDamageData _LSDamageData;
                _LSDamageData.sPhysData = null;
                _LSDamageData.sAttackPower = null;
                _LSDamageData.skillClass = eSkillClass.Default;
                _LSDamageData.nCurIndex = 0;
                _LSDamageData.HitMaxCount = 1;
                _LSDamageData.damageActives = null;
                _LSDamageData.nSkillID = -1;
                _LSDamageData.nNoSkillAttackPower = 0;
                _LSDamageData.nNoSkillAttackWeight = 0;
                _LSDamageData.nEntitySkillUid = 0;
                _LSDamageData.nBuffID = -1;
                _LSDamageData.nSkillLevel = 1;
                _LSDamageData.nSkillSort = 0;
                _LSDamageData.nHitAddCount = 1;
                _LSDamageData.sAttackIndex = null;
                _LSDamageData.nHurtBodyPercent = 0;              
                _LSDamageData.dict_sPhysData = null;
                // Unlike Initialize, these lists are allocated, so after a Clear the ClearData
                // method and other code can use them without a null check.
                _LSDamageData.PhysEffectDamageIndex = new List<int>();
                _LSDamageData.listCountInter = new List<LSHitCountInter>();
                _LSDamageData.listCounHitDelaytInter = new List<LSHitDelayInter>();
                _LSDamageData.skillKind = eSkillKind.Unknown;
                _LSDamageData.bAutoClear = false;
                _LSDamageData.nHurtInterval = 0;
                _LSDamageData.nHitDelayFrame = 0;             
                _LSDamageData.nAttackerPosX = 0;
                _LSDamageData.bUniqueAttMaxThrow = false;
                _LSDamageData.bGroundAttack = false;

                _LSDamageData.comboAdd_executed = new byte[LSDefine.MAX_ATTACK_COUND];

                // In gc_type mode the dictionaries start null and come from DicPool on the first
                // add; otherwise they are allocated here.
                if (OptimizationSwitch.gc_type)
                {
                    _LSDamageData.dicHitAddEnergy = null;
                    _LSDamageData.dicHitAddBlueEnergy = null;
                }
                else{
                    _LSDamageData.dicHitAddEnergy = new Dictionary<long, int>();
                    _LSDamageData.dicHitAddBlueEnergy = new Dictionary<long, int>();
                }
                _LSDamageData.HitAddEngergyTotal = 0;
                _LSDamageData.HitAddBlueEngergyTotal = 0;

                _LSDamageData.copyItemTalentList = null;
                _LSDamageData.twinkleData = null;

                _LSDamageData.nMultipleAttack = 0;

                _LSDamageData.forbidEscapeTime = 0;
                _LSDamageData.IsForbidEscape = false;
                return _LSDamageData;
            }
        }

        /// <summary>
        /// Marks a hit index as executed. Negative or too-large indexes and a null array are
        /// ignored without notice.
        /// </summary>
        public void SetComboAddFlag(int hitIndex)
        {
            if (comboAdd_executed == null)
                return;

            if (hitIndex >= 0 && hitIndex < comboAdd_executed.Length)
                comboAdd_executed[hitIndex] = 1;
        }
        public void ClearComboAddFlag()
        {
            if (comboAdd_executed == null)
                return;
            for (int i = 0; i < comboAdd_executed.Length; i++)
                comboAdd_executed[i] = 0;
        }
        /// <summary>
        /// Returns true when the hit index has not run yet, that is, its byte is still 0. For
        /// example, after SetComboAddFlag(2), GetComboAddFlag(2) is false, while GetComboAddFlag(3)
        /// is true if 3 is in range. Out-of-range indexes and a null array give false, the same
        /// answer as an executed hit.
        /// </summary>
        public bool GetComboAddFlag(int hitIndex)
        {
            if (comboAdd_executed == null)
                return false;

            if (hitIndex >= 0 && hitIndex < comboAdd_executed.Length)
                return comboAdd_executed[hitIndex] <= 0;

            return false;
        }

        /// <summary>
        /// Decides whether this attack's skillClass beats the other side's. Null sPhysData gives
        /// false, and a non-positive otherSkillClass gives true. A strictly higher class gives true
        /// whatever isCatch is. Equal classes give true unless targetAttackFrameBegin is set; then
        /// they give true only when sPhysData.m_bBrokenSkillClass is true. Example: 3 against 3 at
        /// the target's attack-frame start with m_bBrokenSkillClass false returns false, and the
        /// same call with targetAttackFrameBegin false returns true.
        /// </summary>
        public bool JudgeSkillClass(eSkillClass otherSkillClass, bool targetAttackFrameBegin, bool isCatch = false)
        {
           
            if (sPhysData == null)
                return false;

            if (otherSkillClass <= 0)
                return true;

            if (isCatch)
            {
                if (skillClass > otherSkillClass)
                    return true;
            }
            else
            {
                if (skillClass > otherSkillClass)
                    return true;
            }

            if(targetAttackFrameBegin)
            {
                if (skillClass == otherSkillClass && !sPhysData.m_bBrokenSkillClass)
                    return false;
                else if (skillClass == otherSkillClass && sPhysData.m_bBrokenSkillClass)
                    return true;
            }
            else
            {
                if (skillClass == otherSkillClass)
                    return true;
            }
           
            return false;
        }

        /// <summary>
        /// Opposite ordering to JudgeSkillClass: true only when this attack's class is strictly
        /// lower than otherSkillClass, and false with no sPhysData. For example, 1 against 2 gives
        /// true and 2 against 2 gives false.
        /// </summary>
        public bool JudgeCatchSkillClass(eSkillClass otherSkillClass)
        {
            if (sPhysData == null)
                return false;

            if (skillClass < otherSkillClass)
                return true;

            return false;
        }



        #region 数据处理

        /// <summary>
        /// Empties the two hit lists in place without dropping them, so every copy of this struct
        /// that shares those lists sees them emptied too.
        /// </summary>
        public void ClearData()
        {
            if (listCountInter != null)
            {
                listCountInter.Clear();
            }
            if (listCounHitDelaytInter != null)
            {
                listCounHitDelaytInter.Clear();
            }
            ClearAddRageAndEnergy();
        }

        public void SetIndex(int nIndex)
        {
            nCurIndex = nIndex;
        }

        #endregion
        #region 共享数据

        public void ClearAddRageAndEnergy()
        {
        }

        /// <summary>
        /// Per-target cap check. It looks up how much energy id already got (0 when absent) and
        /// returns true while that is below sAttackPower.nAddBeHitEnergyMax. sAttackPower is read
        /// without a null check, so it must be set. A null dictionary counts as 0 in gc_type mode
        /// but returns false otherwise, matching where each mode creates it. Example: with a max of
        /// 10 and 7 recorded it returns true; after AddBehitEnergyDic(id, 3) the sum is 10 and it
        /// returns false.
        /// </summary>
        public bool CheckBehitAddEnergyDic(long id)
        {
            if(OptimizationSwitch.gc_type)
            {
                int nAdd = 0;
                if (dicHitAddEnergy != null && dicHitAddEnergy.ContainsKey(id))
                {
                    nAdd = dicHitAddEnergy[id];
                }          
                return sAttackPower.nAddBeHitEnergyMax > nAdd;
            }
            else
            {
                if (dicHitAddEnergy == null) return false;
                int nAdd = 0;
                // The lookup only fills nAdd, leaving 0 when id has no entry.
                if (dicHitAddEnergy.TryGetValue(id, out nAdd))
                {

                }
                if (sAttackPower.nAddBeHitEnergyMax > nAdd)
                {
                    return true;
                }
                return false;
            }         
        }

        /// <summary>
        /// Whole-attack cap: true while HitAddEngergyTotal stays below
        /// sAttackPower.nAddHitEnergyMax, and false when there is no sAttackPower.
        /// </summary>
        public bool CheckHitAddEnergy()
        {
            if (sAttackPower == null) return false;
            if (HitAddEngergyTotal < sAttackPower.nAddHitEnergyMax)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds addValue to id's running sum, creating the entry on first use. In gc_type mode a
        /// null dictionary is first taken from DicPool; in the other mode a null dictionary means
        /// the value is not recorded.
        /// </summary>
        public void AddBehitEnergyDic(long id, int addValue)
        {
             if (dicHitAddEnergy == null)
            {
                if (OptimizationSwitch.gc_type)
                {
                    dicHitAddEnergy = DicPool<long, int>.Create();
                }
                else
                {
                    return;
                }      
            }
            int nAdd = 0;
            if (dicHitAddEnergy.TryGetValue(id, out nAdd))
            {
                dicHitAddEnergy[id] = nAdd + addValue;
            }
            else
            {
                dicHitAddEnergy[id] = addValue;
            }
            
        }

        /// <summary>
        /// No cap is applied here. CheckHitAddEnergy is the check, and a single add can take the
        /// total past nAddHitEnergyMax.
        /// </summary>
        public void AddHitEnergy(int addValue)
        {
            HitAddEngergyTotal += addValue;
        }


        /// <summary>
        /// Same per-target check as CheckBehitAddEnergyDic, but the cap comes from
        /// DataLayer.Instance.gameConfigData.m_nBeHitAddEnergy, so it does not depend on
        /// sAttackPower.
        /// </summary>
        public bool CheckBehitAddBlueEnergyDic(long id)
        {

            if (OptimizationSwitch.gc_type)
            {
                int nAdd = 0;
                if (dicHitAddBlueEnergy != null && dicHitAddBlueEnergy.ContainsKey(id))
                {
                    nAdd = dicHitAddBlueEnergy[id];
                }
                var gameConfigData = DataLayer.Instance.gameConfigData;
                return gameConfigData.m_nBeHitAddEnergy > nAdd;
            }
            else
            {
                if (dicHitAddBlueEnergy == null) return false;
                int nAdd = 0;
                if (dicHitAddBlueEnergy.TryGetValue(id, out nAdd))
                {

                }
                var gameConfigData = DataLayer.Instance.gameConfigData;
                if (gameConfigData.m_nBeHitAddEnergy > nAdd)
                {
                    return true;
                }
                return false;
            } 
        }

        /// <summary>
        /// Whole-attack blue-energy cap against sAttackPower.nAddHitBlueEnergyMax; false when there
        /// is no sAttackPower.
        /// </summary>
        public bool CheckHitAddBlueEnergy()
        {
            if (sAttackPower == null) return false;
            if (HitAddBlueEngergyTotal < sAttackPower.nAddHitBlueEnergyMax)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Blue-energy mirror of AddBehitEnergyDic. It uses the same lazy creation in gc_type mode
        /// and drops the value in the same way when the dictionary is null otherwise.
        /// </summary>
        public void AddBehitBlueEnergyDic(long id, int addValue)
        {
            if (dicHitAddBlueEnergy == null)
            {
                if (OptimizationSwitch.gc_type)
                {
                    dicHitAddBlueEnergy = DicPool<long, int>.Create();
                }
                else
                {
                    return;
                }                
            }
            int nAdd = 0;
            if (dicHitAddBlueEnergy.TryGetValue(id, out nAdd))
            {
                dicHitAddBlueEnergy[id] = nAdd + addValue;
            }
            else
            {
                dicHitAddBlueEnergy[id] = addValue;
            }

        }

        /// <summary>
        /// Uncapped add; CheckHitAddBlueEnergy is the matching test.
        /// </summary>
        public void AddHitBlueEnergy(int addValue)
        {
            HitAddBlueEngergyTotal += addValue;
        }
        #endregion

        /// <summary>
        /// Treats nHitAddCount as a 1-based hit number into damageActives. A null array or a number
        /// outside 1..Length counts as active. Example: with bytes {1,0,1}, hit 2 reads index 1 and
        /// returns false, hit 3 returns true, and hit 4 is out of range and returns true.
        /// </summary>
        public bool IsCurHitCountDamageActive()
        {
            if (damageActives == null) return true;
            if (nHitAddCount <= 0 || nHitAddCount > damageActives.Length) return true;
            return damageActives[nHitAddCount - 1] > 0;
        }

    }

    public partial class LSHitDelayInter : ISnapshotData
    {
        public LSEntity entity = null;
        public bool bUse = false;//是否在使用
        public int nIntervalTime = 0;//间隔时间
        public int nHurtInterval = 0;//每次伤害真是时间间隔
        /// <summary>
        /// This record's own copy of the struct, but its lists are shared with whatever value it
        /// was assigned from.
        /// </summary>
        public LSDamageData sDamageData;
        public int nHurtDelayTime = 0;
        /// <summary>
        /// Returns the record to a free state; bUse false is what lets LSHitDelayInterPool hand it
        /// out again. sDamageData gets a fresh LSDamageData.Clear, so its lists are new rather than
        /// shared with the last user.
        /// </summary>
        public void Clear()
        {
            entity = null;
            bUse = false;
            nIntervalTime = 0;
            nHurtInterval = 0;
            sDamageData = LSDamageData.Clear;
            nHurtDelayTime = 0;
        }

        /// <summary>
        /// Copies timing, use flag and damage data from another record but leaves entity unchanged.
        /// The struct copy shares the source's lists and dictionaries.
        /// </summary>
        public void OverrideData(LSHitDelayInter data)
        {
            nIntervalTime = data.nIntervalTime;
            nHurtInterval = data.nHurtInterval;
            nHurtDelayTime = data.nHurtDelayTime;
            bUse = data.bUse;
            sDamageData = data.sDamageData;
        }


        /// <summary>
        /// Compares each field with other and pushes an error through OverwriteManager for each
        /// difference, keyed by path plus the field name. Entity and sDamageData are checked by
        /// their own helpers under path-entity and path-sDamageData.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSHitDelayInter other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-entity", path), entity, other.entity);
            if (bUse != other.bUse)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-bUse", path), bUse.ToString(), other.bUse.ToString());
            }
            BattleLogicEx_Verify.VerifyOverwrite(sDamageData, string.Format("{0}-sDamageData", path), other.sDamageData);
            if (nIntervalTime != other.nIntervalTime)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nIntervalTime", path), nIntervalTime.ToString(), other.nIntervalTime.ToString());
            }
            if (nHurtInterval != other.nHurtInterval)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nHurtInterval", path), nHurtInterval.ToString(), other.nHurtInterval.ToString());
            }
            if (nHurtDelayTime != other.nHurtDelayTime)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nHurtDelayTime", path), nHurtDelayTime.ToString(), other.nHurtDelayTime.ToString());
            }
        }

        public virtual void Overwrite(LSHitDelayInter other)
        {
            // Returns at once, leaving every field as it is, when OverwriteManager.HasOverwrite
            // reports this instance.
            if (OverwriteManager.HasOverwrite(this)) return;
            entity = SnapshotHelper.Overwrite_LSEntity(entity, other.entity);
            bUse = other.bUse;
            sDamageData = sDamageData.Overwrite(other.sDamageData);
            nIntervalTime = other.nIntervalTime;
            nHurtInterval = other.nHurtInterval;
            nHurtDelayTime = other.nHurtDelayTime;
            Overwrite_Custom(other);
        }
    }

    public partial class LSHitDelayInterPool: ISnapshotData
    {
        /// <summary>
        /// Fixed set of nMaxCount records created up front and cleared; GetUnUseCountInter scans it
        /// in index order.
        /// </summary>
        private LSHitDelayInter[] arrAll;
        private int nMaxCount = 15;
        public LSHitDelayInterPool()
        {
            arrAll = new LSHitDelayInter[nMaxCount];
            for (int i = 0; i < nMaxCount; i++)
            {
                arrAll[i] = new LSHitDelayInter();
                arrAll[i].Clear();
            }

        }

        /// <summary>
        /// Returns the first slot whose bUse is false after setting bUse, so the caller holds it
        /// until Clear or ClearAll frees it. With all 15 in use, it logs an error and returns a new
        /// record that is not in the array. ClearAll never resets that record, and its sDamageData
        /// is the default struct with null lists rather than LSDamageData.Clear.
        /// </summary>
        public LSHitDelayInter GetUnUseCountInter()
        {
            for (int i = 0; i < nMaxCount; i++)
            {
                if (!arrAll[i].bUse)
                {
                    arrAll[i].bUse = true;
                    return arrAll[i];
                }
            }
            LSLog.LogError("HitDelayInterPool:GetUnUseCountInter is out index");
            return new LSHitDelayInter();
        }

        /// <summary>
        /// Frees and clears every slot, which also replaces each slot's sDamageData with a fresh
        /// Clear value.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < nMaxCount; i++)
            {
                arrAll[i].bUse = false;
            }
            if (arrAll != null)
            {
                for (int i = 0; i < arrAll.Length; i++)
                {
                    arrAll[i].Clear();
                }
            }
        }


        /// <summary>
        /// Takes the slot count from other and reallocates the array only when lengths differ. It
        /// then copies element by element through the array Overwrite helper; a null source array
        /// nulls this one.
        /// </summary>
        public virtual void Overwrite(LSHitDelayInterPool other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            nMaxCount = other.nMaxCount;
            if (other.arrAll == null)
            {
                arrAll = null;
            }
            else
            {
                if (arrAll == null || arrAll.Length != other.arrAll.Length) arrAll = new LSHitDelayInter[other.arrAll.Length];
                arrAll.Overwrite( other.arrAll);
            }
            Overwrite_Custom(other);
        }
    }


    public partial class LSHitCountInter : ISnapshotData
    {
        public LSEntity entity = null;
        public int nHitCount = 1;
        public int nMaxHit = 1;
        public int nIntervalFrame = 0;
        public int nHurtInterval = 0;
        public bool bUse = false;
        public LSDamageData sDamageData;
        /// <summary>
        /// Frees the record for LSHitCountInterPool. nMaxHit and nHurtInterval keep their old
        /// values. sDamageData is reset in place with Initialize, so its list fields end up null
        /// rather than new.
        /// </summary>
        public void Clear()
        {
            entity = null;
            nHitCount = 1;
            nIntervalFrame = 0;
            bUse = false;
            // Calling Initialize on the field itself, not on a copy, is what changes the stored
            // struct.
            sDamageData.Initialize();
        }

        /// <summary>
        /// Copies all counters, the use flag and the damage data from another record, except
        /// entity. The copied struct shares the source's lists.
        /// </summary>
        public void OverrideData(LSHitCountInter data)
        {
            nHitCount = data.nHitCount;
            nMaxHit = data.nMaxHit;
            nIntervalFrame = data.nIntervalFrame;
            nHurtInterval = data.nHurtInterval;
            bUse = data.bUse;
            sDamageData = data.sDamageData;
        }


        /// <summary>
        /// Same mismatch reporting as LSHitDelayInter.VerifyOverwrite, field by field under
        /// path-field keys.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSHitCountInter other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-entity", path), entity, other.entity);
            if (nHitCount != other.nHitCount)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nHitCount", path), nHitCount.ToString(), other.nHitCount.ToString());
            }
            if (nMaxHit != other.nMaxHit)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nMaxHit", path), nMaxHit.ToString(), other.nMaxHit.ToString());
            }
            if (nIntervalFrame != other.nIntervalFrame)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nIntervalFrame", path), nIntervalFrame.ToString(), other.nIntervalFrame.ToString());
            }
            if (nHurtInterval != other.nHurtInterval)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-nHurtInterval", path), nHurtInterval.ToString(), other.nHurtInterval.ToString());
            }
            if (bUse != other.bUse)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-bUse", path), bUse.ToString(), other.bUse.ToString());
            }
            BattleLogicEx_Verify.VerifyOverwrite(sDamageData, string.Format("{0}-sDamageData", path), other.sDamageData);
        }

        /// <summary>
        /// Copies every field from other, with entity going through SnapshotHelper, unless
        /// OverwriteManager already reports this instance.
        /// </summary>
        public virtual void Overwrite(LSHitCountInter other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            entity = SnapshotHelper.Overwrite_LSEntity(entity, other.entity);
            nHitCount = other.nHitCount;
            nMaxHit = other.nMaxHit;
            nIntervalFrame = other.nIntervalFrame;
            nHurtInterval = other.nHurtInterval;
            bUse = other.bUse;
            sDamageData = sDamageData.Overwrite(other.sDamageData);
            Overwrite_Custom(other);
        }
    }


    public partial class LSHitCountInterPool : ISnapshotData
    {
        /// <summary>
        /// Starts with nMaxCount records and grows. After each growth nMaxCount is set to
        /// arrAll.Count, so the scan loops cover the new records.
        /// </summary>
        private List<LSHitCountInter> arrAll;
        public int HitCount;
        public float IntervalTime;
        private int nMaxCount = 8;

        public LSHitCountInterPool()
        {
            arrAll = new List<LSHitCountInter>(nMaxCount);
            LSHitCountInter _CountInter = null;
            for (int i = 0; i < nMaxCount; i++)
            {
                _CountInter = new LSHitCountInter();
                _CountInter.Clear();
                arrAll.Add(_CountInter);
            }

        }

        /// <summary>
        /// Hands out the first free record and marks it used. When all are busy, it appends a
        /// cleared, used record and raises nMaxCount. For example, with 8 busy a ninth is added and
        /// nMaxCount becomes 9, so the pool never runs out but never shrinks.
        /// </summary>
        public LSHitCountInter GetUnUseCountInter()
        {
            LSHitCountInter _CountInter;
            for (int i = 0; i < nMaxCount; i++)
            {
                if (!arrAll[i].bUse)
                {
                    arrAll[i].bUse = true;
                    return arrAll[i];
                }
            }
            _CountInter = new LSHitCountInter();
            _CountInter.Clear();
            arrAll.Add(_CountInter);
            nMaxCount = arrAll.Count;
            _CountInter.bUse = true;
            return _CountInter;
        }

        /// <summary>
        /// Frees and clears every record, including those added by growth.
        /// </summary>
        public void ClearAll()
        {
            for (int i = 0; i < nMaxCount; i++)
            {
                arrAll[i].bUse = false;
            }
            if (arrAll != null)
            {
                for (int i = 0; i < arrAll.Count; i++)
                {
                    arrAll[i].Clear();
                }
            }
        }


        /// <summary>
        /// Copies nMaxCount, HitCount, IntervalTime and the record list from other. A null source
        /// list nulls this one; otherwise a missing list is created before the element copy.
        /// </summary>
        public virtual void Overwrite(LSHitCountInterPool other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            nMaxCount = other.nMaxCount;
            if (other.arrAll == null)
            {
                arrAll = null;
            }
            else
            {
                if (arrAll == null) arrAll = new System.Collections.Generic.List<LSHitCountInter>();
                arrAll.Overwrite( other.arrAll);
            }
            HitCount = other.HitCount;
            IntervalTime = other.IntervalTime;
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Plain holder of match and frame state, with no logic of its own besides SceneID.
    /// </summary>
    public class LSGameModel
    {
        public int game_guid;
        public DateTime begin_time;
        public int CurFrameIndex { get; set; }               //当前逻辑帧ID
        public int PredictFrameIndex { get; set; }           //预测逻辑帧ID
        public object MessagerTarget;

        public int CopyID {get;set;}
        /// <summary>
        /// Reports the next battle scene id, so it changes as soon as m_nNextSceneID is set.
        /// </summary>
        public int SceneID { get { return m_nNextSceneID; } }
        public NetType CurNetworkType { get; set; }
        public GameStateType CurGameStateType { get; set; }
        public bool IsTeam { get; set; }
        public bool bGameOver = false;
        public bool bCopyFinish { get; set; }
        public float timeScale = 1.0f;

        public float deltaTime;//Time.deltaTime 实际时间间隔
        public float unscaledDeltaTime;//Time.unscaleDeltaTime 固定时间间隔
        public float fixedDeltaTime;//Time.fixedDeltaTime  逻辑时间间隔
        public int CurFrameworkType = 0;  //当前框架类型 1=war3  2=DOTA

        public int m_nLastSceneID = 0;  //上一个场景ID
        public int m_nNextSceneID = 0;  //下一个战斗场景ID

        public LSVector lastPlayerDeadPos = LSVector.Zero;   //玩家死亡的位置

        public uint FRAME_NO = 0;  //帧号
        public int NEXT_DOORID = 0; //传送门GrounpID
        public int LAST_SCENEID = -1;   //上一个关卡ID
        public bool ENABLE_AI = true;  //是否开启AI
        public bool ENABLE_SWOPBUDDY = true;  //是否开启伙伴替换
        public bool IS_COPYITEM_HUDNAME_ACTIVE = true;   //是否在同屏人数操作中
        public float BUDDY_SKILL_VOLUME_RATIO = 1.0f;   //小伙伴的技能音量比例

        public int PredictCatchFrameNum;    // 抓预测帧数

        public int nPvmChallengeType = 0;  // pvm 模式

        public MatchType matchType = MatchType.None;

        public int GrounpID;

        public int skillLayout = 0;        //技能布局
    }

    public partial class LSHitContext : ISnapshotData
    {
        public long attackerGuid = 0;
        public LSEntity attacker = null;
        public LSEntity target = null;
        public LVector3 vecHitPos = LVector3.zero;
        /// <summary>
        /// Starts from LSDamageData.Clear, so a new context has allocated hit lists rather than
        /// nulls.
        /// </summary>
        public LSDamageData damageData = LSDamageData.Clear;
        public LSFinalDamage damage = null;//该次攻击生成的damage

        public LSEntity attackOwner = null;//攻击发起的entity，区别一下攻击者,以确定该算谁的伤害
        public string calculateDamageLog = "";

        public LSVector attackerBoxCenter;

        #region 判定

        /// <summary>
        /// Checks attacker, target, attackOwner and both attributes, in that order. Only a null
        /// target or a null attribute is logged; a null attacker or attackOwner fails without a
        /// log. Attributes are read from target and attackOwner, not from attacker, so attackOwner
        /// has to be set before this passes.
        /// </summary>
        public bool IsValid()
        {
            if (attacker == null) return false;
            if (target == null)
            {
                LSLog.LogError("damagecontext error enTarget == null");
                return false;
            }
            if (attackOwner == null) //这种情况是攻击者已经不存在
            {
                return false;
            }

            LSAttribute targAttr = target.Attribute;
            LSAttribute attackAttr = attackOwner.Attribute;
            if (attackAttr == null)
            {
                LSLog.LogError("damagecontext error attackAttr == null");
                return false;
            }
            if (targAttr == null)
            {
                LSLog.LogError("damagecontext error targAttr == null");
                return false;
            }

            return true;
        }

        #endregion
        /// <summary>
        /// Call before IsValid, because IsValid rejects a null attackOwner. A summon whose owner is
        /// a commander is credited to itself; any other summon is credited to its owner. Missiles,
        /// missile launchers and auras are always credited to their owner. Nothing changes when attacker is null.
        /// </summary>
        public void Standard()
        {
            if (attacker != null)
            {
                if (attacker.IsSummon)
                {
                    // attacker.Owner is read without a null check, so any summon reaching here
                    // needs an owner.
                    if (attacker.Owner.IsCommander)
                        attackOwner = attacker;
                    else
                        attackOwner = attacker.Owner;//攻击发起的主体是召唤物追随的实体
                }
                else if (attacker.IsMissile || attacker.IsMissileLauncher || attacker.IsAura)
                {
                    attackOwner = attacker.Owner;//攻击发起的主体是召唤物追随的实体
                }
                else
                {
                    attackOwner = attacker;
                }
            }
        }
        /// <summary>
        /// Prints the BuddyID of attacker and target, or "null" for each missing one, followed by
        /// damageData.LogString(); the position slot is filled with an empty string.
        /// </summary>
        public string LogString()
        {
            return string.Format("attacker:{0} target:{1} vecHitPos:{2} \r\n damageData:{3}\r\n", attacker == null ? "null" : attacker.BuddyID.ToString(), target == null ? "null" : target.BuddyID.ToString(),
                "", damageData.LogString());
        }


        /// <summary>
        /// Reports differences to OverwriteManager field by field. For damage, it reports a null
        /// mismatch or a runtime type mismatch. It only descends into damage.VerifyOverwrite when
        /// both sides exist and have the same type.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSHitContext other)
        {
            if (attackerGuid != other.attackerGuid)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-attackerGuid", path), attackerGuid.ToString(), other.attackerGuid.ToString());
            }
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-attacker", path), attacker, other.attacker);
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-target", path), target, other.target);
            GameData.GameDataEx_Verify.VerifyOverwrite(vecHitPos, string.Format("{0}-vecHitPos", path), other.vecHitPos);
            GameData.GameDataEx_Verify.VerifyOverwrite(attackerBoxCenter, string.Format("{0}-attackerBoxCenter", path), other.attackerBoxCenter);
            BattleLogicEx_Verify.VerifyOverwrite(damageData, string.Format("{0}-damageData", path), other.damageData);
            if (damage == null)
            {
                if (other.damage != null) OverwriteManager.PushErrorOverwrite(string.Format("{0}-damage", path), "null", "not null");
            }
            else
            {
                if (other.damage == null)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-damage", path), "not null", "null");
                }
                else if (damage.GetType() != other.damage.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-damage", path), "type:" + damage.GetType()?.ToString(), "type:" + other.damage.GetType()?.ToString());
                }
                else
                {
                    damage.VerifyOverwrite(string.Format("{0}-damage", path), other.damage);
                }
            }
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-attackOwner", path), attackOwner, other.attackOwner);
            if (calculateDamageLog != other.calculateDamageLog)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-calculateDamageLog", path), calculateDamageLog.ToString(), other.calculateDamageLog.ToString());
            }
        }
        /// <summary>
        /// Copies entities through SnapshotHelper and value fields through their Overwrite helpers.
        /// Damage is copied by reusing or creating an LSFinalDamage, and a null source damage nulls
        /// this one.
        /// </summary>
        public virtual void Overwrite(LSHitContext other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            attackerGuid = other.attackerGuid;
            attacker = SnapshotHelper.Overwrite_LSEntity(attacker, other.attacker);
            target = SnapshotHelper.Overwrite_LSEntity(target, other.target);
            vecHitPos = vecHitPos.Overwrite( other.vecHitPos);
            attackerBoxCenter = attackerBoxCenter.Overwrite( other.attackerBoxCenter);
            damageData = damageData.Overwrite(other.damageData);
            if (other.damage == null)
            {
                damage = null;
            }
            else
            {
                // A newly created object is always LSFinalDamage, whatever type other.damage has.
                if (damage == null) damage = new LSFinalDamage();
                damage.Overwrite(other.damage);
            }
            attackOwner = SnapshotHelper.Overwrite_LSEntity(attackOwner, other.attackOwner);
            calculateDamageLog = other.calculateDamageLog;
            Overwrite_Custom(other);
        }
    }

    public partial class LSMissileLaunchingParam : ISnapshotData
    {
        public LSVector ptPos;                  //发射点
        public LSVector offset;                 //发射点偏移值
        public LSVector ptVel;
        public LSVector ptAcc;
        public bool bFaceRight;
        public uint cMaxHitCount;               //对多个目标
        public LSEntity transFollow;       //发射物体绑定跟随点
        public LSEntity transLockTarget;   //发射物体锁定目标
        /// <summary>
        /// Created empty with the instance; Overwrite can set it to null when the source list is
        /// null.
        /// </summary>
        public List<LSEntity> listTarg = new List<LSEntity>();
        public LSEntity traceTarget;
        public eSkillKind kind;
        public long playerID = 0;           //用于标识该法宝是谁的,在角色中解析
        public LSEntity launcher;
        public LSCurve curve = null;
        public int TriggerSkillID;


        /// <summary>
        /// Copies every launch setting from other unless OverwriteManager already reports this
        /// instance. listTarg and curve follow the same rule: null in the source makes them null.
        /// Otherwise an existing object is reused, or a new one is created, and then filled.
        /// </summary>
        public virtual void Overwrite( LSMissileLaunchingParam other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            ptPos = ptPos.Overwrite(other.ptPos);
            offset = offset.Overwrite(other.offset);
            ptVel = ptVel.Overwrite(other.ptVel);
            ptAcc = ptAcc.Overwrite(other.ptAcc);
            bFaceRight = other.bFaceRight;
            cMaxHitCount = other.cMaxHitCount;
            transFollow = SnapshotHelper.Overwrite_LSEntity(transFollow, other.transFollow);
            transLockTarget = SnapshotHelper.Overwrite_LSEntity(transLockTarget, other.transLockTarget);
            if (other.listTarg == null)
            {
                listTarg = null;
            }
            else
            {
                if (listTarg == null) listTarg = new System.Collections.Generic.List<LSEntity>();
                listTarg.Overwrite( other.listTarg);
            }
            traceTarget = SnapshotHelper.Overwrite_LSEntity(traceTarget, other.traceTarget);
            kind = other.kind;
            playerID = other.playerID;
            launcher = SnapshotHelper.Overwrite_LSEntity(launcher, other.launcher);
            if (other.curve == null)
            {
                curve = null;
            }
            else
            {
                if (curve == null) curve = new LSCurve();
                curve.Overwrite(other.curve);
            }
            TriggerSkillID = other.TriggerSkillID;
            Overwrite_Custom(other);
        }
    }

    public class PathDefine
    {
        //设置顶点坐标Depth的上限
        public static readonly uint Max_Depth = 1000;
    }   

    /// <summary>
    /// Node with no behavior of its own. Its links are plain references, so nodes form chains
    /// through nodeParent and nodeNextBest that other code builds and walks, with uiDepth expected
    /// to stay within PathDefine.Max_Depth.
    /// </summary>
    public class sPathNode : ISnapshotData
    {
        public uint uiDepth;        //从起点到该结点的距离
        public uint uiWeight;       //信用值（深度值）
        public int nIndexX, nIndexY;//结点的坐标
        public LSVector vecPos;            //结点的世界坐标
        public sPathNode nodeParent;//该结点的父结点
        public sPathNode nodeNextBest;//下一个最优结点（Best First算法）
    }
}
