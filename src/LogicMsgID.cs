namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 131000, apart from the other message id sets.
    /// </summary>
    public static class LogicMsgID
    {
        public const int LSCMD_ExecuteCommand = 131000;
    }
}
