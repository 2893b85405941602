/*
 * Counts hits on an entity per buddyId and skill instance, and reports when that count reaches a
 * configured limit. CheckAddNormalBehitTimes records each hit in a dictionary keyed by buddyId.
 * CheckForceAir compares the running count with DataLayer's m_standProtectTimes. Clear and Reset
 * empty both the dictionary and the count. Init must run first, since it creates the dictionary
 * the other methods use.
 */
using GFramework;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Records one hit as the skill ID and the skill instance UID it came from.
    /// </summary>
    public class StandBeHitInfo : ISnapshotData
    {
        public int skillid = 0;
        public int skillUid = 0;
        public virtual void Overwrite(StandBeHitInfo other)
        {
            // Returns at once when OverwriteManager.HasOverwrite(this) is true.
            if (OverwriteManager.HasOverwrite(this))return;
            skillid = other.skillid;
            skillUid = other.skillUid;
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// 受击防护数据
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_StandBeHitProtect : BehaviorDataBase
    {
        private Dictionary<long, List<StandBeHitInfo>> beHitSkillDataList;
        /// <summary>
        /// This is the running count. CheckAddNormalBehitTimes raises it by at most one per call,
        /// and Clear, Reset or a copy from another instance sets it.
        /// </summary>
        private int behitStandTimes;

        public override void Init(LSGame game, LSEntity parent)
        {
            base.Init(game, parent);
            beHitSkillDataList = new Dictionary<long, List<StandBeHitInfo>>();
        }

        /// <summary>
        /// 有人攻击时，根据怪的血量和我当前受击次数来判断是否强行击飞
        /// </summary>
        /// <returns>
        /// true 强击飞
        /// false 正常受击
        /// </returns>
        public bool CheckForceAir()
        {
            // Returns true once the count reaches the limit. For example, a limit of 3 gives true
            // once three hits are counted, and a limit of 0 gives true even with no hits.
            return behitStandTimes >= DataLayer.Instance.gameConfigData.m_standProtectTimes;
        }

        /// <summary>
        /// 检查是否增加行走，跑动时受击次数
        /// </summary>
        public void CheckAddNormalBehitTimes(long buddyId, LSDamageData damageData)
        {
            // Example for one buddyId: a first hit (skill 100, uid 1) makes a new list and counts
            // 1. The same pair again returns with no change. The pair (100, 2) matches skill 100
            // with another uid, so it counts 2 and is stored. The pair (200, 3) has no matching
            // skill, so it is stored without counting.
            int nSkillid = (int) damageData.nSkillID;
            int nSkillUid = (int) damageData.nEntitySkillUid;
            if (beHitSkillDataList.ContainsKey(buddyId))
            {
                List<StandBeHitInfo> _skillList = beHitSkillDataList[buddyId];
                //如果列表存在相同的技能，那么不增加受击次数，只进行受击，不再击飞
                for (int nIndex = 0; nIndex < _skillList.Count; nIndex++)
                {
                    if (_skillList[nIndex].skillid == nSkillid && _skillList[nIndex].skillUid == nSkillUid)
                    {
                        return;
                    }
                }

                // Adds one when any stored entry has the same skillid but a different skillUid,
                // at most once for this single hit.
                for (int nIndex = 0; nIndex < _skillList.Count; nIndex++)
                {
                    //相同技能ID，却是不同实例，是多刀技能，所以跟累积一次，不多刀技能，不会触发
                    if (_skillList[nIndex].skillid == nSkillid && !(_skillList[nIndex].skillUid == nSkillUid))
                    {
                        behitStandTimes = behitStandTimes + 1;
                        break;
                    }
                }

                // Every hit that did not return early is appended, whether or not it was counted,
                // so later instances of the same skill can match it.
                StandBeHitInfo data = new StandBeHitInfo();
                data.skillid = nSkillid;
                data.skillUid = nSkillUid;
                _skillList.Add(data);
            }
            else
            {
                List<StandBeHitInfo> skillList = new List<StandBeHitInfo>();
                StandBeHitInfo data = new StandBeHitInfo();
                data.skillid = nSkillid;
                data.skillUid = nSkillUid;
                skillList.Add(data);
                beHitSkillDataList.Add(buddyId, skillList);
                // A buddyId seen for the first time always counts one hit.
                behitStandTimes = behitStandTimes + 1;
            }
        }

        public void Clear()
        {
            behitStandTimes = 0;
            beHitSkillDataList.Clear();
        }

        /// <summary>
        /// Has the same effect on this class's fields as Clear, plus base.Reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            beHitSkillDataList.Clear();
            behitStandTimes = 0;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            var data = componentData as BehaviorData_StandBeHitProtect;
            behitStandTimes = data.behitStandTimes;
            // Rebuilds the dictionary with fresh lists and fresh StandBeHitInfo objects, so no
            // list or entry is shared with the source.
            beHitSkillDataList.Clear();
            foreach (KeyValuePair<long, List<StandBeHitInfo>> kv in data.beHitSkillDataList)
            {
                long entityID = kv.Key;
                List<StandBeHitInfo> skillList = new List<StandBeHitInfo>();
                for (int nIndex = 0; nIndex < kv.Value.Count; nIndex++)
                {
                    StandBeHitInfo sdata = new StandBeHitInfo();
                    sdata.skillid = kv.Value[nIndex].skillid;
                    sdata.skillUid = kv.Value[nIndex].skillUid;
                    skillList.Add(sdata);
                }
                beHitSkillDataList.Add(entityID, skillList);
            }
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))return;

            if (other is BehaviorData_StandBeHitProtect)
            {
                var data = other as BehaviorData_StandBeHitProtect;
                // The dictionary mirrors the source. A null dictionary there makes it null here;
                // otherwise a missing one is created and then filled through the dictionary's
                // Overwrite extension.
                if (data.beHitSkillDataList == null)
                {
                    beHitSkillDataList = null;  
                }
                else
                {
                    if (beHitSkillDataList == null) beHitSkillDataList = new Dictionary<long, List<StandBeHitInfo>>();
                    beHitSkillDataList.Overwrite(data.beHitSkillDataList);
                }       
                behitStandTimes = data.behitStandTimes;          
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
