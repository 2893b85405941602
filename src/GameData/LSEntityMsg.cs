namespace GameData
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 136000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMsg
    {
        public const int INFORMATION_ENTRANCE_REQUEST = 136000;
        public const int INFORMATION_KEY_DOWN = 136001;
        public const int LSINTERACT_BROKEN_UNOWNER = 136002;
        public const int LSINTERACT_PUSH_FINISH = 136003;
        public const int MSG_PUSH_FINISH = 136004;
    }
}
