namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 152000, apart from the other message id sets.
    /// </summary>
    public static class LSStateMsgType
    {
        public const int MSG_END_SHOWING_END = 152000;
        public const int MSG_SLOW_END = 152001;
    }
}
