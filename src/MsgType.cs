namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 161000, apart from the other message id sets.
    /// </summary>
    public static class MsgType
    {
        /// <summary>
        /// A hit-back entity landed (the be-attack states): the landing LSTransform sends as
        /// MsgID.MSG_COLLIDE_GROUND.
        /// </summary>
        public const int DropOnGround = MsgID.MSG_COLLIDE_GROUND;
        public const int KeyDown = 161001;
        public const int MGT_STATE_INTENTION_STEPEND = 161002;
        public const int KEEP_SLOW_ANIMATION = 161003;
        /// <summary>
        /// A hit-back entity ran into an obstacle (whether it moved left): LSTransform sends it as
        /// MsgID.MSG_COLLIDE_OBSTACLE, the be-attack states register it by this name.
        /// </summary>
        public const int BEATTACK_TO_BLOCK = MsgID.MSG_COLLIDE_OBSTACLE;
        public const int MGT_STATE_INTENTION_EVENT = 161005;
        /// <summary>
        /// The AI was switched off, so the intention goes to sleep: LSAISystem.SetEnableAI sends it as
        /// MessageID.ON_AI_DISABLE, LSAIIntention_MainState registers it by this name.
        /// </summary>
        public const int MGT_STATE_INTENTION_EVENT_SLEEP = MessageID.ON_AI_DISABLE;
        /// <summary>
        /// A key pressed, for the state the entity is in (InputKeyDefine): the same message the idle, jump
        /// and lock-path states register as KeyDown.
        /// </summary>
        public const int KEY_DOWN = KeyDown;
        /// <summary>
        /// A player picked up a copy item (item, player id): the bare 0x50000102, registered by
        /// LSPvmCopyOverCondition.
        /// </summary>
        public const int CopyPickItemCommit = (int)DgMsgID.PlayerPickupItem;
        public const int CopyClearBossHp = 161009;
        /// <summary>
        /// The copy is won (dead boss, killer): sent by LSPvmCopyOverCondition, received by
        /// LSPvmCopyMainState as FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE, so both are one id.
        /// </summary>
        public const int CopyWinBossKilled = FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE;
        /// <summary>
        /// The entity landed: LSTransform sends MsgID.MSG_COLLIDE_GROUND to the main state and the skill
        /// logic when it reaches the ground; the jump and ground-death states register it by this name.
        /// </summary>
        public const int PlayerOnGround = MsgID.MSG_COLLIDE_GROUND;
        public const int LeaveJumpState = 161012;
        /// <summary>
        /// The AI was switched on, so the intention idle state moves on: LSAISystem.SetEnableAI sends it as
        /// MessageID.ON_AI_ENABLE, LSAIIntention_Idle registers it by this name.
        /// </summary>
        public const int MGT_STATE_INTENTION_EVENT_IDLE = MessageID.ON_AI_ENABLE;
        public const int Idle = 161014;
        public const int FindPathResult = 161015;
    }
}
