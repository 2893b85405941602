namespace GameData
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 136000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMsg
    {
        /// <summary>
        /// A hero is told to leave by a door's exit (EntranceParam, sent as object): the door nodes
        /// (AnimProcessEnterDoorNode*) send it by this name and the hero's entrance plays the exit
        /// (HeroWaitLeave). Entering a stage is LSGameState.LSGameEngineTrigger.Trigger_SceneChange.
        /// </summary>
        public const int INFORMATION_ENTRANCE_REQUEST = 136000;
        /// <summary>
        /// A key pressed, for the state the entity is in (InputKeyDefine; LSEntityState_StandUp): the
        /// message the idle state registers as MsgType.KeyDown.
        /// </summary>
        public const int INFORMATION_KEY_DOWN = BattleLogic.MsgType.KeyDown;
        public const int LSINTERACT_BROKEN_UNOWNER = 136002;
        public const int LSINTERACT_PUSH_FINISH = 136003;
        public const int MSG_PUSH_FINISH = 136004;
    }
}
