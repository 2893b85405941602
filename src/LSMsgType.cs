namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 148000, apart from the other message id sets.
    /// </summary>
    public static class LSMsgType
    {
        public const int LSMSG_BEHAVIOR_DEAD = 148000;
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
        public const int LSMSG_ResetSceneBegin = 148008;
        public const int LSMSG_BEHAVIOR_WIN = 148009;
        public const int MSG_TYPE_READY_GO = 148010;
        public const int LSMSG_SLOW_CAMERA_END = 148011;
        public const int LSMsg_SlowCameraEndGoBreak = 148012;
        public const int LSMsg_EnemyBreakEnd = 148013;
        public const int LSMsg_EndShowingEnd = 148014;
        public const int MSG_TYPE_ROUND_READY_FINISH = 148015;
    }
}
