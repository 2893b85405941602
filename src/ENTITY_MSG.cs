namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 119000, apart from the other message id sets.
    /// </summary>
    public static class ENTITY_MSG
    {
        public const int ENTTIY_MSG_DAMAGESKILL_CHECKSUCC = 119000;
        public const int ENTTIY_MSG_PIT_ENTERENTITY = 119001;
    }
}
