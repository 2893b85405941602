namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 142000, apart from the other message id sets.
    /// </summary>
    public static class LSGameMessages
    {
        public const int IGM_Borning = 142000;
    }
}
