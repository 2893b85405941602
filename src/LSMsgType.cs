namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 148000, apart from the other message id sets.
    /// </summary>
    public static class LSMsgType
    {
        /// <summary>
        /// A hero died, registered by LSTeamCopyState_Normal with the hero only: LSPlayerBehavior.cs:153
        /// sends it as DgMsgID.LSHeroDead with the hero and the killer.
        /// </summary>
        public const int LSMSG_BEHAVIOR_DEAD = (int)DgMsgID.LSHeroDead;
        public const int LSMsg_Pause_Revive = 148001;
        public const int LSMsg_Resume_Revive = 148002;
        public const int LSMsg_Reset_Revive = 148003;
        /// <summary>
        /// A logic command for the command manager (LSTeamCopyState_Normal, LSTeamCopyMainState): the bare
        /// 264.
        /// </summary>
        public const int LSMSG_TRIGGER_LOGIC_COMMAND = lsMsgID.GameOverCommand;
        public const int LSMSG_TEAM_COPY_ONE_EXIT = 148005;
        /// <summary>
        /// The moba copy is over (LSMobaCopyMainState): the bare 175.
        /// </summary>
        public const int MSG_TYPE_BATTLE_END = (int)DgMsgID.GameOver;
        /// <summary>
        /// The team copy is over (LSTeamCopyMainState; LSStandAloneSceneLogic registers it with one
        /// argument): the bare 175.
        /// </summary>
        public const int LSMSG_QTE_PVE_GAMEOVER = (int)DgMsgID.GameOver;
        /// <summary>
        /// A hero put at the start of a stage's entrance is given the entrance (EntranceParam;
        /// LSStandAloneSceneLogic.RefreshPlayer), as LSPVMSceneLogic sends Trigger_SceneChange: the bare 20.
        /// </summary>
        public const int LSMSG_ResetSceneBegin = (int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange;
        public const int LSMSG_BEHAVIOR_WIN = 148009;
        public const int MSG_TYPE_READY_GO = 148010;
        /// <summary>
        /// The slow camera ended (LSTeamCopyMainState): LSCopyState_SlowCamera.cs:120 throws it up as
        /// DgMsgID.StateComplete.
        /// </summary>
        public const int LSMSG_SLOW_CAMERA_END = (int)DgMsgID.StateComplete;
        /// <summary>
        /// The slow camera ended and an enemy break follows (boss, killer), registered by
        /// LSTeamCopyMainState as LSPvmCopyMainState registers FFMsgDefine.MSG_ID_SLOWCAMERAEND_GOBREAK.
        /// </summary>
        public const int LSMsg_SlowCameraEndGoBreak = FFMsgDefine.MSG_ID_SLOWCAMERAEND_GOBREAK;
        /// <summary>
        /// The enemy break show ended (LSTeamCopyMainState): LSPvmCopyState_EnemyBreak.cs:88 sends it as
        /// Trigger_CloseShow.
        /// </summary>
        public const int LSMsg_EnemyBreakEnd = FFMsgDefine.MSG_ID_BOSSENEMYBREAKEND;
        /// <summary>
        /// The end showing finished (LSTeamCopyMainState): LSPvmCopyState_EndShowing.cs:162 throws it up as
        /// Trigger_CopyOverShow.
        /// </summary>
        public const int LSMsg_EndShowingEnd = FFMsgDefine.MSG_ID_ENDSHOWINGEND;
        public const int MSG_TYPE_ROUND_READY_FINISH = 148015;
    }
}
