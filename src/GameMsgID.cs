namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 127000, apart from the other message id sets.
    /// </summary>
    public static class GameMsgID
    {
        /// <summary>A logic command for the command manager (lsMsgID.GameOverCommand).</summary>
        public const int GAME_MSG_LOGIC_START = lsMsgID.GameOverCommand;
    }
}
