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
        /// <summary>
        /// A pushed item reached its end (its pid): LSGame.cs:736 sends it by this name,
        /// LSSceneJumpPointSpawner.cs:46 registers the bare 240.
        /// </summary>
        public const int MSG_PLAYER_PUSH_FINISH = 240;
        /// <summary>
        /// A player (seat) went through a door (door id): AnimProcessEnterDoorManager.cs:132-155 send it
        /// when the door's entrance is done, LSSceneJumpPointSpawner.cs:39 registers the bare 183 and
        /// LSPlayerOnProtalSynchronizer counts it as MsgID.PlayerOnProtal.
        /// </summary>
        public const int MSG_CHANGE_SCENE_ENABLE = 183;
    }
}
