namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 157000, apart from the other message id sets.
    /// </summary>
    public static class Msg_State
    {
        public const int MSG_ENTITY_ENDSTATE = 157000;
        public const int MSG_ENTITY_ONGROUND = 157001;
        public const int MSG_MISSILE_STUCK = 157002;
    }
}
