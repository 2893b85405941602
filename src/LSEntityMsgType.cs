namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 138000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMsgType
    {
        public const int EntityMsg_GotoHypnotism = 138000;
        public const int EntityMsg_EndHypnotism = 138001;
    }
}
