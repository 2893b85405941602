namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 112000, apart from the other message id sets.
    /// </summary>
    public static class eLOGICMSGDEF
    {
        public const int LOCAL_COMMAND = 112000;
    }
}
