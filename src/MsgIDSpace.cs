namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 160000, apart from the other message id sets.
    /// </summary>
    public static class MsgIDSpace
    {
        /// <summary>
        /// The offline PK copy is over (LSOfflinePkCopyMainState.OnGameOver, its only game-over entry): the
        /// bare 175.
        /// </summary>
        public const int LSMSG_ToNextAfterSlowCameraEnd = (int)DgMsgID.GameOver;
        /// <summary>
        /// The slow camera ended (LSOfflinePkCopyMainState): LSCopyState_SlowCamera.cs:120 throws it up as
        /// DgMsgID.StateComplete.
        /// </summary>
        public const int LSMSG_SlowCameraEnd = (int)DgMsgID.StateComplete;
        public const int LSMSG_EndShowEnd = 160002;
        /// <summary>
        /// A hero has entered (LSOfflinePkScene_Ready, LSNewbieScene_Ready): the bare 19 of
        /// LSDelegateStatic.cs:122.
        /// </summary>
        public const int LSMSG_RefreshPlayerEnterFinished = (int)DgMsgID.HeroEnterFinished;
        /// <summary>
        /// A scenario (fight plot) started or ended (bool; LSNewbieScene_Ready.OnScenarioActive):
        /// ScenarioManager.cs:282 sends it as DgMsgID.OnScenarioActive.
        /// </summary>
        public const int LSMSG_FightPlotBegin = (int)DgMsgID.OnScenarioActive;
    }
}
