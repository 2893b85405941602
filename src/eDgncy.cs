namespace BattleLogic
{
    /// <summary>
    /// Game-flow events broadcast on the messenger as DgMsgID numbers, from 183000 apart from
    /// DgMsgID's own members: eDgncy_PVMEnd is the end of a PVM run.
    /// </summary>
    public enum eDgncy
    {
        eDgncy_PVMEnd = 183000,
    }
}
