namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 109000, apart from the other message id sets.
    /// </summary>
    public static class DgMsg
    {
        public const int RefreshPromptMsg = 109000;
    }
}
