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
        public const int LSMSG_SlowCameraEnd = 160001;
        public const int LSMSG_EndShowEnd = 160002;
        /// <summary>
        /// A hero has entered (LSOfflinePkScene_Ready, LSNewbieScene_Ready): the bare 19 of
        /// LSDelegateStatic.cs:122.
        /// </summary>
        public const int LSMSG_RefreshPlayerEnterFinished = (int)DgMsgID.HeroEnterFinished;
        public const int LSMSG_FightPlotBegin = 160004;
    }
}
