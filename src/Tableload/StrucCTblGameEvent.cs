namespace Tableload
{
    /// <summary>
    /// One row of the GameEvent table.
    /// </summary>
    public class StrucCTblGameEvent
    {
        public int m_nEventID;
        public int m_nEventType;
        public string m_strEventParam;
        public string m_strEventAction;
        public int m_nLimitTime;
    }
}
