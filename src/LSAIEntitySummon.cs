namespace BattleLogic
{
    /// <summary>
    /// Summoning AI of a commander: every nSummonInterval frames it calls in one entity of
    /// nSummonTemplateID through the commander's LSSummonComp, nSummonCount times (-1: without
    /// end). Without summon data (none is loaded for the battle) it summons nothing.
    /// </summary>
    public class LSAIEntitySummon
    {
        /// <summary>
        /// What and how often a commander summons.
        /// </summary>
        public class SummonAIData
        {
            public int nSummonTemplateID;
            public int nSummonInterval;
            /// <summary>
            /// Summons left; -1 means no limit.
            /// </summary>
            public int nSummonCount;

            public void Overwrite(SummonAIData other)
            {
                nSummonTemplateID = other.nSummonTemplateID;
                nSummonInterval = other.nSummonInterval;
                nSummonCount = other.nSummonCount;
            }
        }

        public SummonAIData _summonAIData = null;
        private LSEntityWorld m_entityWorld;
        private LSEntity m_owner;
        private int m_nFrame = 0;

        public LSAIEntitySummon()
        {
        }

        public LSAIEntitySummon(LSEntityWorld entityWorld)
        {
            m_entityWorld = entityWorld;
        }

        public void Init(LSEntity owner)
        {
            m_owner = owner;
            m_nFrame = 0;
        }

        /// <summary>
        /// Frames between two summons (0 without summon data).
        /// </summary>
        public int GetTimeSummonCheck()
        {
            return _summonAIData != null ? _summonAIData.nSummonInterval : 0;
        }

        public void Update()
        {
            if (_summonAIData == null || m_owner == null || _summonAIData.nSummonCount == 0)
                return;
            if (m_owner.Attribute == null || !m_owner.Attribute.IsAlive || m_owner.SummonComp == null)
                return;
            m_nFrame++;
            if (m_nFrame < _summonAIData.nSummonInterval)
                return;
            m_nFrame = 0;
            m_owner.SummonComp.Summon(_summonAIData.nSummonTemplateID);
            if (_summonAIData.nSummonCount > 0)
                _summonAIData.nSummonCount--;
        }

        /// <summary>
        /// Copies the summon data and timer; the owner is looked up in this world by buddy id.
        /// </summary>
        public void Overwrite(LSAIEntitySummon other)
        {
            if (other._summonAIData == null)
                _summonAIData = null;
            else
            {
                if (_summonAIData == null) _summonAIData = new SummonAIData();
                _summonAIData.Overwrite(other._summonAIData);
            }
            m_nFrame = other.m_nFrame;
            m_owner = SnapshotHelper.Overwrite_LSEntity(m_owner, other.m_owner);
        }
    }
}
