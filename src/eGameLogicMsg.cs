namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 110000, apart from the other message id sets.
    /// </summary>
    public static class eGameLogicMsg
    {
        public const int AddBomb = 110000;
    }
}
