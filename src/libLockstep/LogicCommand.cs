namespace libLockstep
{
    /// <summary>
    /// The lockstep library's logic command: a callback run on a given frame, sent as a game message
    /// (DgMsgID.OnLogicCommand). It is the BattleLogic.LogicCommand the command manager queues.
    /// </summary>
    public class LogicCommand : BattleLogic.LogicCommand
    {
    }
}
