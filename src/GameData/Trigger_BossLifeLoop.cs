namespace GameData
{
    /// <summary>
    /// Fires each time boss nMonsterID loses another nHpPercent percent of its HP (at 100 - n,
    /// 100 - 2n, ...). The message carries the boss id and its HP percent.
    /// </summary>
    public class Trigger_BossLifeLoop : Stage_TriggerUnit
    {
        public long nMonsterID;
        public int nHpPercent;

        private int m_nNextPercent = -1;

        public override bool CheckIsTrigger(object[] arg)
        {
            long monsterID, percent;
            if (nHpPercent <= 0 || !TryGetLong(arg, 0, out monsterID) || !TryGetLong(arg, 1, out percent))
                return false;
            if (monsterID != nMonsterID)
                return false;
            if (m_nNextPercent < 0)
                m_nNextPercent = 100 - nHpPercent;
            if (percent > m_nNextPercent)
                return false;
            while (m_nNextPercent >= percent)
                m_nNextPercent -= nHpPercent;
            m_nDelayFrames = 0;
            return true;
        }

        public override void Reset()
        {
            base.Reset();
            m_nNextPercent = -1;
        }
    }
}
