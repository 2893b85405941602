namespace GameData
{
    /// <summary>
    /// Ids of the game-level messages: the T3 logic root's pipe messages (game over, end showing,
    /// command enqueue, ...) and the program-wide broadcasts (logging, performance, analysis).
    /// Numbers from 30000, apart from DgMsgID.
    /// </summary>
    public enum GMsgID
    {
        Common = 30000,
        /// <summary>
        /// The free fight is over (LSFreeFightCopyMainState; its normal scene state sends it on the score
        /// push, as LSTSportsScene_Normal sends the bare 175).
        /// </summary>
        GMSG_T3_CHECK_GAME_OVER = (int)DgMsgID.GameOver,
        // Logic commands go to the command manager, which registers them under lsMsgID.GameOverCommand.
        GMSG_T3_COMMAND_ENQUEUE = BattleLogic.lsMsgID.GameOverCommand,
        GMSG_T3_EVENT_ENTITY_RESTORED = 30003,
        GMSG_T3_FREEFIGHT_GAMEOVER,
        /// <summary>
        /// A hero has entered (LSFreeFightScene_Ready): the bare 19 of LSDelegateStatic.cs:122.
        /// </summary>
        GMSG_T3_HERO_ENTERED = (int)DgMsgID.HeroEnterFinished,
        GMSG_T3_KOF_NEXT_ROUND = 30006,
        GMSG_T3_KOF_ROUND_OVER,
        GMSG_T3_SNG_ACTION_OVER,
        /// <summary>
        /// A hero's pose acting ended (player guid): LSEntityState_PoseActing.cs:57 sends it as
        /// ServerMsgID.poseFinishAct, the free fight ready state registers it by this name.
        /// </summary>
        GMSG_T3_SNG_ALL_ACTING_OVER = BattleLogic.ServerMsgID.poseFinishAct,
        /// <summary>
        /// The end showing finished (LSFreeFightCopyMainState): its CST_TSPORTS_ENDSHOWING state throws it
        /// up as LSConstValue.MSG_LSSTATE_ENDSHOWING_END.
        /// </summary>
        GMSG_T3_TS_ENDSHOW_END = BattleLogic.LSConstValue.MSG_LSSTATE_ENDSHOWING_END,
        /// <summary>
        /// The pause action ended (LSPauseActionParam; LSFreeFightCopyMainState):
        /// LSCopyState_PauseAction.cs:157 throws it up as LSGameStateCG_Messages.Finish_PauseCG.
        /// </summary>
        GMSG_T3_TS_PAUSEACTION_END = BattleLogic.LSGameStateCG_Messages.Finish_PauseCG,
        LOG_MANAGER_ANALYSE = 30012,
        PerfSight,
    }
}
