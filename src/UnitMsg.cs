namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 167000, apart from the other message id sets.
    /// </summary>
    public static class UnitMsg
    {
        public const int CommanderLeave = 167000;
    }
}
