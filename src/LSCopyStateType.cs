namespace BattleLogic
{
    /// <summary>
    /// Kinds of copy (dungeon) state that LSCopyStateFactory builds. CST_NONE is 0; the state ids
    /// the built states carry are StateType values.
    /// </summary>
    public enum LSCopyStateType
    {
        CST_NONE = 0,
        CST_IDLE,
        CST_PVM,
        CST_PVM_NORMAL,
        CST_PVM_ROOMLOADING,
        CST_PVM_ENEMYBREAK,
        CST_PVM_COPYOVER,
        CST_PVM_SCORE,
        CST_PVM_WAITNEXT,
        CST_PVM_SLOW,
        CST_PVM_END,
        CST_SCORE,
        CST_SLOWCAMERA,
        CST_PAUSEACTION,
        CST_ENDSHOWING,
        CST_STANDALONE_SCORE,
        CST_PVP_NORMAL,
        CST_PVP_ENDSHOWING,
        CST_PVP_SCORE,
        CST_TSPORTS_NORMAL,
        CST_TSPORTS_ENDSHOWING,
        CST_TSPORTS_SCORE,
        CST_FREEFIGHT_SCORE,
        CST_NEWBIE_NORMAL,
        CST_TEAM_NORMAL,
        CST_TEAM_SCORE,
        CST_TEAM_COPYOVER,
        CST_KOF_NORMAL,
        CST_KOF_SCORE,
        CST_KOF_ROUNDOVER,
        CST_KOF_ENDSHOWING,
        CST_OFFLINEPK_NORMAL,
        CST_OFFLINEPK_SCORE,
        CST_OFFLINEPK_ENDSHOWING,
        CST_PROMOTION_NORMAL,
        CST_PROMOTION_SCORE,
        CST_MOBA_NORMAL,
        CST_MOBA_SCORE,
        CST_MOBA_ENDSHOWING,
    }
}
