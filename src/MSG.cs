namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 155000, apart from the other message id sets.
    /// </summary>
    public static class MSG
    {
        public const int MSG_SWITCH_DOOR = 155000;
        public const int MSG_DISABLE_PICKUP = 155001;
        public const int MSG_ENABLE_PICKUP = 155002;
        public const int MSG_PLAYER_PUSH_FINISH = 155003;
        /// <summary>
        /// AnimProcessEnterDoorManager sends a hero's passage through a door under this name; the
        /// portal synchronizer waits for it as MsgID.PlayerOnProtal.
        /// </summary>
        public const int MSG_CHANGE_SCENE_ENABLE = MsgID.PlayerOnProtal;
    }
}
