namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 144000, apart from the other message id sets.
    /// </summary>
    public static class LSGameStateCG_Messages
    {
        /// <summary>
        /// The pause after a fight has ended (LSPauseActionParam): LSCopyState_PauseAction sends it
        /// under this name, LSPvmCopyMainState registers it as FFMsgDefine.MSG_ID_PAUSEACTIONCAMERAEND.
        /// </summary>
        public const int Finish_PauseCG = FFMsgDefine.MSG_ID_PAUSEACTIONCAMERAEND;
    }
}
