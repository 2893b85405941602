namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 112000, apart from the other message id sets.
    /// </summary>
    public static class eLOGICMSGDEF
    {
        /// <summary>A logic command for the command manager (lsMsgID.GameOverCommand).</summary>
        public const int LOCAL_COMMAND = lsMsgID.GameOverCommand;
    }
}
