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
        public const int CopyPickItemCommit = 161008;
        public const int CopyClearBossHp = 161009;
        /// <summary>
        /// The copy is won (dead boss, killer): sent by LSPvmCopyOverCondition, received by
        /// LSPvmCopyMainState as FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE, so both are one id.
        /// </summary>
        public const int CopyWinBossKilled = FFMsgDefine.MSG_ID_PVM_ENEMY_ALLDIE;
        public const int PlayerOnGround = 161011;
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
