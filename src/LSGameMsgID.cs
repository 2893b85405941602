namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 143000, apart from the other message id sets.
    /// </summary>
    public static class LSGameMsgID
    {
        public const int DamagePerSecond = 143000;
    }
}
