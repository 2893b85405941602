using System.Collections.Generic;

namespace GameData
{
    /// <summary>PvM copy groups (Table/PvmData.xml): group data, copy extra types and team size bonuses.</summary>
    public class PvmData
    {
        /// <summary>Extra monster attributes (thousandths) for a team of some size.</summary>
        public class MonsterAdd
        {
            public int HpParam;
            public int commonDefence;
            public int commonAttack;
        }

        public Dictionary<int, TblGroupData> dictGroup = new Dictionary<int, TblGroupData>();
        /// <summary>Extra type of each copy by copy id.</summary>
        public Dictionary<int, eCopyExtraType> dictCopyExtraType = new Dictionary<int, eCopyExtraType>();
        /// <summary>Monster bonuses by group id, then team member count.</summary>
        public Dictionary<int, Dictionary<int, MonsterAdd>> dictMonsterAdd = new Dictionary<int, Dictionary<int, MonsterAdd>>();

        public TblGroupData GetGroupData(int groupID)
        {
            TblGroupData result;
            dictGroup.TryGetValue(groupID, out result);
            return result;
        }

        /// <summary>The copy's extra type; the enum's default when not configured.</summary>
        public eCopyExtraType GetCopyExtraType(int groupID, int copyID)
        {
            eCopyExtraType result;
            dictCopyExtraType.TryGetValue(copyID, out result);
            return result;
        }

        public MonsterAdd GetMonsterAddByGroup(int groupID, int teamMemNum)
        {
            Dictionary<int, MonsterAdd> byCount;
            MonsterAdd result = null;
            if (dictMonsterAdd.TryGetValue(groupID, out byCount))
            {
                byCount.TryGetValue(teamMemNum, out result);
            }
            return result;
        }
    }
}
