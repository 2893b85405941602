namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 173000, apart from the other message id sets.
    /// </summary>
    public static class LSConstValue
    {
        public const int MSGPRACTILECHANGTARGET = 173000;
        public const int MSG_LOADOVER = 173001;
        /// <summary>
        /// A logic command for the command manager (LSTeamSceneLogic, LSTeamScene_Ready): the bare 264.
        /// </summary>
        public const int MSG_LSENTITYWORLD_ADD_LOGIC_CMD = lsMsgID.GameOverCommand;
        /// <summary>
        /// A hero has entered (LSTeamScene_Ready): the bare 19 of LSDelegateStatic.cs:122.
        /// </summary>
        public const int MSG_LSENTITYWORLD_HERO_ENTER_FINISHED = (int)DgMsgID.HeroEnterFinished;
        /// <summary>
        /// A hero put at the start of a stage's entrance is given the entrance (EntranceParam;
        /// LSTeamSceneLogic.OnRefreshPlayerEnter), as LSPVMSceneLogic sends Trigger_SceneChange: the bare 20.
        /// </summary>
        public const int MSG_LSENTITY_BORN_START = (int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange;
        public const int MSG_LSSTATE_ENDSHOWING_END = 173005;
        /// <summary>
        /// The slow camera ended (LSTSportsCopyMainState): LSCopyState_SlowCamera.cs:120 throws it up as
        /// DgMsgID.StateComplete.
        /// </summary>
        public const int MSG_LSSTATE_SLOWCAMERA_END = (int)DgMsgID.StateComplete;
        /// <summary>
        /// The copy is over (LSTSportsCopyMainState registers it; its normal scene state sends the bare
        /// 175).
        /// </summary>
        public const int MSG_LS_COPY_SCENE_END = (int)DgMsgID.GameOver;
        /// <summary>
        /// A scenario started or ended (bool; LSTeamScene_Ready): ScenarioManager.cs:282 sends it as
        /// DgMsgID.OnScenarioActive.
        /// </summary>
        public const int MSG_SCENARIO_ACTIVE_CHANGED = (int)DgMsgID.OnScenarioActive;
    }
}
