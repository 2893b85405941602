namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 166000, apart from the other message id sets.
    /// </summary>
    public static class SocketMsgID
    {
        public const int Logic = 166000;
    }
}
