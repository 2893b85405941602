namespace GameData
{
    /// <summary>
    /// What the boss HP bar shows: the boss (id, template, name, head, level, type, element), its
    /// HP split into bars, and its steady shield.
    /// </summary>
    public class HPProParam
    {
        public long nNetID;
        public int nTemlateID;
        public string strBossName;
        public string strAtlasName;
        public string strHeadName;
        public int nBossLevel;
        public int monsterType;
        public int ele;
        public long lBossCurHP;
        public long lBossTargetHP;
        public long lBossMaxHP;
        public int nHPMaxCount;
        public int nHPCurCount;
        /// <summary>HP of one bar.</summary>
        public long nHPEachCount;
        public int nMaxSteadyShield;
        public int curSteadyShieldWeekTime;
        public int m_SteadyShieldWeekTime;
        public bool m_isInWeak;
    }
}
