namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 146000, apart from the other message id sets.
    /// </summary>
    public static class lsMsgID
    {
        public const int GameOverCommand = 146000;
    }
}
