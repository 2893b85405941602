namespace GameData
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 136000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMsg
    {
        /// <summary>
        /// An entity is told to enter by an entrance (EntranceParam): LSDelegateStatic.cs:129 sends the
        /// bare 20 after placing a hero at the entrance's start, the door nodes (AnimProcessEnterDoorNode*)
        /// send it by this name.
        /// </summary>
        public const int INFORMATION_ENTRANCE_REQUEST = 20;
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
