namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 161000, apart from the other message id sets.
    /// </summary>
    public static class MsgType
    {
        public const int DropOnGround = 161000;
        public const int KeyDown = 161001;
        public const int MGT_STATE_INTENTION_STEPEND = 161002;
        public const int KEEP_SLOW_ANIMATION = 161003;
        public const int BEATTACK_TO_BLOCK = 161004;
        public const int MGT_STATE_INTENTION_EVENT = 161005;
        public const int MGT_STATE_INTENTION_EVENT_SLEEP = 161006;
        public const int KEY_DOWN = 161007;
        /// <summary>
        /// A player picked up a copy item, registered by LSPvmCopyOverCondition with the item only: the
        /// bare 0x50000102, which is sent with the item and the player id.
        /// </summary>
        public const int CopyPickItemCommit = (int)DgMsgID.PlayerPickupItem;
        public const int CopyClearBossHp = 161009;
        /// <summary>
        /// The copy is won (dead boss, killer): sent by LSPvmCopyOverCondition, received by
        /// LSPvmCopyMainState as FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE, so both are one id.
        /// </summary>
        public const int CopyWinBossKilled = FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE;
        public const int PlayerOnGround = 161011;
        public const int LeaveJumpState = 161012;
        public const int MGT_STATE_INTENTION_EVENT_IDLE = 161013;
        public const int Idle = 161014;
        public const int FindPathResult = 161015;
    }
}
