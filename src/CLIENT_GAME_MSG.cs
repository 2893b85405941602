namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 103000, apart from the other message id sets.
    /// </summary>
    public static class CLIENT_GAME_MSG
    {
        public const int SHOW_COMM_TIPS = 103000;
    }
}
