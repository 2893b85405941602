namespace BattleLogic
{
    /// <summary>
    /// Where a stall of the battle's frames came from, for the watch data: the network or the
    /// logic itself.
    /// </summary>
    public enum LagType
    {
        NetLag,
        LogicLag,
    }
}
