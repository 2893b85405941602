namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 169000, apart from the other message id sets.
    /// </summary>
    public static class WorldMsgID
    {
        public const int PER_T7_EVENT_ENTITY_RESTORED = 169000;
        public const int PER_T7_EVENT_ENTITY_HIDDEN = 169001;
    }
}
