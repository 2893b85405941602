namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 140000, apart from the other message id sets.
    /// </summary>
    public static class LSEventType
    {
        public const int ET_CALL_MISSILE = 140000;
    }
}
