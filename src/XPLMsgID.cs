namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 170000, apart from the other message id sets.
    /// </summary>
    public static class XPLMsgID
    {
        public const int OnCatchSucess = 170000;
    }
}
