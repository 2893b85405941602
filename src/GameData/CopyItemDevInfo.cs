using System.Collections.Generic;

namespace GameData
{
    /// <summary>Growth of a copy magic item: cooldown ratio and cooldown per level.</summary>
    public class CopyItemDevInfo
    {
        public class LvUpInfo
        {
            /// <summary>Cooldown ratio.</summary>
            public int m_nSpercent;
            /// <summary>Cooldown.</summary>
            public int m_nSvalue;
        }

        public int m_nItemID;
        public Dictionary<int, LvUpInfo> lvUpInfoDic = new Dictionary<int, LvUpInfo>();
    }
}
