namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 156000, apart from the other message id sets.
    /// </summary>
    public static class Msg_PlayerAction
    {
        public const int MSG_PLAYER_MISSILE_CONTROL = 156000;
        public const int MSG_PLAYER_FLASH_THROUGH = 156001;
    }
}
