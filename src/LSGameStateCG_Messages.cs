namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 144000, apart from the other message id sets.
    /// </summary>
    public static class LSGameStateCG_Messages
    {
        public const int Finish_PauseCG = 144000;
    }
}
