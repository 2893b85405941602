namespace BattleLogic
{
    /// <summary>
    /// Message ids grouped by who receives them.
    /// </summary>
    public static class LSMessageType
    {
        /// <summary>Messages to an entity.</summary>
        public static class Entity
        {
            /// <summary>Someone entered the entity's range (the ground-pick manager's enter message).</summary>
            public const int EnterMyTrap = MessageID.ID_ENTITY_ENTER_RANGE;
        }
    }
}
