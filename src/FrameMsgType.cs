namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 124000, apart from the other message id sets.
    /// </summary>
    public static class FrameMsgType
    {
        /// <summary>
        /// The newbie copy is over (LSNewbieCopyMainState): the bare 175, which the PvM over condition the
        /// newbie copy uses sends as CopyWinBossKilled.
        /// </summary>
        public const int FM_PVM_OVER = (int)DgMsgID.GameOver;
        /// <summary>
        /// A hero put at the start of a stage's entrance is given the entrance (EntranceParam;
        /// LSNewbieSceneLogic.RefreshPlayer), as LSPVMSceneLogic sends Trigger_SceneChange: the bare 20.
        /// </summary>
        public const int FM_ENTER = (int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange;
        public const int FM_STOP_ALL_AI = 124002;
        /// <summary>
        /// A hero has entered (LSMobaScene_Ready): the bare 19 of LSDelegateStatic.cs:122.
        /// </summary>
        public const int FM_REFRESH_PLAYERS_COMPLETE = (int)DgMsgID.HeroEnterFinished;
        /// <summary>
        /// A monster died, registered by LSSceneEffectSpawner with the monster's id only (one long): the
        /// bare 165, which LSMonsterBehavior sends with three arguments.
        /// </summary>
        public const int FM_MOSTER_DEAD = (int)DgMsgID.LSMonsterDead;
        public const int FT_GOTO_COPY_STATE = 124005;
        /// <summary>
        /// The pause action ended (LSPauseActionParam; LSNewbieCopyMainState):
        /// LSCopyState_PauseAction.cs:157 throws it up as LSGameStateCG_Messages.Finish_PauseCG.
        /// </summary>
        public const int FM_PAUSEACTION_CAMERAEND = LSGameStateCG_Messages.Finish_PauseCG;
        public const int FT_GOTO_SCENE_STATE = 124007;
    }
}
