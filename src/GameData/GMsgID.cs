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
        GMSG_T3_SNG_ALL_ACTING_OVER,
        GMSG_T3_TS_ENDSHOW_END,
        GMSG_T3_TS_PAUSEACTION_END,
        LOG_MANAGER_ANALYSE,
        PerfSight,
    }
}
