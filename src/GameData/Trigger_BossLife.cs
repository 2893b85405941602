namespace GameData
{
    /// <summary>
    /// Fires once when boss nMonsterID drops to nHpPercent percent of its HP or less. The message
    /// carries the boss id and its HP percent.
    /// </summary>
    public class Trigger_BossLife : Stage_TriggerUnit
    {
        public long nMonsterID;
        public int nHpPercent;

        public override bool CheckIsTrigger(object[] arg)
        {
            long monsterID, percent;
            if (m_bTriggered || !TryGetLong(arg, 0, out monsterID) || !TryGetLong(arg, 1, out percent))
                return false;
            if (monsterID != nMonsterID || percent > nHpPercent)
                return false;
            return base.CheckIsTrigger(arg);
        }
    }
}
