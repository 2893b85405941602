using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Timed skill sequences of an entity and where it stands in them. Sequences are keyed by
    /// action index, their steps by step number from 1. A sequence starts when its first
    /// condition (and, by logicalOperation 1 = and, 2 = or, 0 = first only, its second) is met and
    /// its cycle time (seconds) since the last cycle of the same sequence has passed. Times are in
    /// logic frames.
    /// </summary>
    public class CStateTimeActionData
    {
        public Dictionary<int, Dictionary<int, SStateTimeAction>> stateTimeAction;
        public Dictionary<int, int> stateActionCycleTime;
        public Dictionary<int, SStateCondition> stateCondition1;
        public Dictionary<int, SStateCondition> stateCondition2;
        public Dictionary<int, int> logicalOperation;

        public bool m_bInActionCycleTime;
        public int m_curActionIndex;
        public int m_newActionIndex;
        public int m_curIndex;
        public int m_fCurrTime;
        public int m_lastActionTime;
        public int m_lastCycleEndTime;
    }
}
