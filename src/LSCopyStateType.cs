namespace BattleLogic
{
    /// <summary>
    /// Kinds of copy (dungeon) state. Each kind LSCopyStateFactory builds has the value of the
    /// StateType id its state carries, so a copy main state can go to a sub-state by its kind.
    /// CST_NONE is 0. The names after the blank line are other names callers use for a kind.
    /// </summary>
    public enum LSCopyStateType
    {
        CST_NONE = 0,
        CST_PVM_NORMAL = StateType.Copy_NORMAL,
        CST_PVM_ROOMLOADING = StateType.Copy_ROOMLOADING,
        CST_PVM_ENEMYBREAK = StateType.Copy_ENEMYBREAK,
        CST_PVM_COPYOVER = StateType.Copy_COPYOVER,
        CST_PVM_SCORE = StateType.Copy_SCORE,
        CST_PVM_WAITNEXT = StateType.Copy_WaitNext,
        CST_SLOWCAMERA = StateType.Copy_SlowCamera,
        CST_PAUSEACTION = StateType.Copy_PauseAction,
        CST_ENDSHOWING = StateType.Copy_EndShowing,
        CST_STANDALONE_SCORE = StateType.SA_Copy_Score,
        CST_PVP_NORMAL = StateType.PVP_StateType_Normal,
        CST_PVP_ENDSHOWING = StateType.PVP_StateType_EndShowing,
        CST_PVP_SCORE = StateType.PVP_StateType_SCORE,
        CST_TSPORTS_NORMAL = StateType.TSports_StateType_Normal,
        CST_TSPORTS_ENDSHOWING = StateType.TSports_StateType_EndShowing,
        CST_TSPORTS_SCORE = StateType.TSports_StateType_SCORE,
        CST_FREEFIGHT_SCORE = StateType.FF_StateType_SCORE,
        CST_NEWBIE_NORMAL = StateType.Newbie_StateType_Normal,
        CST_TEAM_NORMAL = StateType.Team_StateType_Normal,
        CST_TEAM_SCORE = StateType.Team_StateType_SCORE,
        CST_TEAM_COPYOVER = StateType.Team_StateType_CopyOver,
        CST_KOF_NORMAL = StateType.Kof_StateType_Normal,
        CST_KOF_SCORE = StateType.Kof_StateType_SCORE,
        CST_KOF_ROUNDOVER = StateType.Kof_StateType_Roundover,
        CST_KOF_ENDSHOWING = StateType.Kof_StateType_EndShowing,
        CST_OFFLINEPK_NORMAL = StateType.OfflinePk_StateType_Normal,
        CST_OFFLINEPK_SCORE = StateType.OfflinePk_StateType_SCORE,
        CST_OFFLINEPK_ENDSHOWING = StateType.OfflinePk_StateType_EndShowing,
        CST_PROMOTION_NORMAL = StateType.Promotion_StateType_Normal,
        CST_PROMOTION_SCORE = StateType.Promotion_StateType_SCORE,
        CST_MOBA_NORMAL = StateType.Moba_StateType_Normal,
        CST_MOBA_SCORE = StateType.Moba_StateType_SCORE,
        CST_MOBA_ENDSHOWING = StateType.Moba_StateType_EndShowing,
        /// <summary>
        /// Id of the PvM copy main state itself.
        /// </summary>
        CST_PVM = 100,

        /// <summary>
        /// The team copy starts in its normal state.
        /// </summary>
        CST_IDLE = CST_TEAM_NORMAL,
        CST_PVM_SLOW = CST_SLOWCAMERA,
        /// <summary>
        /// Where the team copy ends (LSTeamCopyMainState goes there after its slow camera, its enemy break
        /// and its end showing): its score.
        /// </summary>
        CST_PVM_END = CST_TEAM_SCORE,
        /// <summary>
        /// The KOF round-over state goes on to the KOF score.
        /// </summary>
        CST_SCORE = CST_KOF_SCORE,
    }
}
