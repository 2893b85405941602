namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 123000, apart from the other message id sets.
    /// </summary>
    public static class FFMsgDefine
    {
        public const int MSG_ID_BOSSENEMYBREAK = 123000;
        /// <summary>
        /// The enemy break show ended: LSPvmCopyState_EnemyBreak.cs:88 sends it as Trigger_CloseShow.
        /// </summary>
        public const int MSG_ID_BOSSENEMYBREAKEND = (int)LSGameState.LSGameEngineTrigger.Trigger_CloseShow;
        /// <summary>
        /// The end showing finished: LSPvmCopyState_EndShowing.cs:162 (CST_ENDSHOWING of the PvM,
        /// stand-alone and team copies) throws it up as Trigger_CopyOverShow.
        /// </summary>
        public const int MSG_ID_ENDSHOWINGEND = (int)LSGameState.LSGameEngineTrigger.Trigger_CopyOverShow;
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
        /// <summary>
        /// The slow camera ended (LSPvmCopyMainState, LSPromotionCopyMainState):
        /// LSCopyState_SlowCamera.cs:120 throws it up as DgMsgID.StateComplete.
        /// </summary>
        public const int MSG_ID_SLOWCAMERAEND = (int)DgMsgID.StateComplete;
        public const int MSG_ID_SLOWCAMERAEND_GOBREAK = 123007;
        /// <summary>
        /// A scenario started or ended (bool; LSPvmCopyMainState): ScenarioManager.cs:282 sends it as
        /// DgMsgID.OnScenarioActive.
        /// </summary>
        public const int MSG_ID_SCENARIOACTIVE = (int)DgMsgID.OnScenarioActive;
        public const int MSG_ID_PAUSEACTIONCAMERAEND = 123009;
    }
}
