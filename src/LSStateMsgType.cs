namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 152000, apart from the other message id sets.
    /// </summary>
    public static class LSStateMsgType
    {
        public const int MSG_END_SHOWING_END = 152000;
        /// <summary>
        /// The slow camera ended (LSMobaCopyMainState, LSKofCopyState_RoundOver):
        /// LSCopyState_SlowCamera.cs:120 throws it up as DgMsgID.StateComplete.
        /// </summary>
        public const int MSG_SLOW_END = (int)DgMsgID.StateComplete;
    }
}
