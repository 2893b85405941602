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
        /// A hero went through a door (seat, door id; AnimProcessEnterDoorManager): the stage's doors
        /// (LSSceneJumpPointSpawner) wait for it as the bare number 183, which it keeps.
        /// </summary>
        public const int MSG_CHANGE_SCENE_ENABLE = 183;
    }
}
