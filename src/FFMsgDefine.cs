namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 123000, apart from the other message id sets.
    /// </summary>
    public static class FFMsgDefine
    {
        public const int MSG_ID_BOSSENEMYBREAK = 123000;
        public const int MSG_ID_BOSSENEMYBREAKEND = 123001;
        public const int MSG_ID_ENDSHOWINGEND = 123002;
        public const int MSG_ID_COPYOVER_LEAVEEND = 123003;
        /// <summary>
        /// The PvM copy goes on to the next round (LSPvmCopyMainState goes to WaitNext):
        /// LSSceneJumpPointSpawner.cs:50 registers the bare 174 to know the copy waits for the next stage.
        /// </summary>
        public const int MSG_ID_PVM_ENEMY_NEXTROUND = 174;
        /// <summary>
        /// The PvM copy is over (LSPvmCopyMainState; LSPvmCopyOverCondition sends it as
        /// MsgType.CopyWinBossKilled): the bare 175.
        /// </summary>
        public const int MSG_ID_PVM_ENEMY_ALLDIE = (int)DgMsgID.GameOver;
        public const int MSG_ID_SLOWCAMERAEND = 123006;
        public const int MSG_ID_SLOWCAMERAEND_GOBREAK = 123007;
        public const int MSG_ID_SCENARIOACTIVE = 123008;
        public const int MSG_ID_PAUSEACTIONCAMERAEND = 123009;
    }
}
