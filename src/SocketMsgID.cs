namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 166000, apart from the other message id sets.
    /// </summary>
    public static class SocketMsgID
    {
        /// <summary>A logic command for the command manager (lsMsgID.GameOverCommand).</summary>
        public const int Logic = lsMsgID.GameOverCommand;
    }
}
