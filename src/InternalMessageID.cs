namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 129000, apart from the other message id sets.
    /// </summary>
    public static class InternalMessageID
    {
        public const int RESET_AI_STATE = 129000;
    }
}
