using GameData;

namespace BattleLogic
{
    /// <summary>
    /// State ids used across the copy, scene and entity state machines. The copy states built by
    /// LSCopyStateFactory carry the Copy_ and *_StateType_ ids; the CST_ names are the same ids
    /// under the copy type names, the SST_ and PC_SCENE_ names are scene state ids
    /// (LSSceneStateType) and the ST_ names are entity state ids (LSEntityStateType).
    /// </summary>
    public enum StateType
    {
        Copy_NORMAL = 1,
        Copy_ROOMLOADING,
        Copy_ENEMYBREAK,
        Copy_COPYOVER,
        Copy_SCORE,
        Copy_WaitNext,
        Copy_SlowCamera,
        Copy_PauseAction,
        Copy_EndShowing,
        SA_Copy_Score,
        PVP_StateType_Normal,
        PVP_StateType_EndShowing,
        PVP_StateType_SCORE,
        TSports_StateType_Normal,
        TSports_StateType_EndShowing,
        TSports_StateType_SCORE,
        FF_StateType_SCORE,
        Newbie_StateType_Normal,
        Team_StateType_Normal,
        Team_StateType_SCORE,
        Team_StateType_CopyOver,
        Kof_StateType_Normal,
        Kof_StateType_SCORE,
        Kof_StateType_Roundover,
        Kof_StateType_EndShowing,
        OfflinePk_StateType_Normal,
        OfflinePk_StateType_SCORE,
        OfflinePk_StateType_EndShowing,
        Promotion_StateType_Normal,
        Promotion_StateType_SCORE,
        Moba_StateType_Normal,
        Moba_StateType_SCORE,
        Moba_StateType_EndShowing,

        CST_PVM_NORMAL = Copy_NORMAL,
        CST_PVM_ENEMYBREAK = Copy_ENEMYBREAK,
        CST_PVM_COPYOVER = Copy_COPYOVER,
        CST_SLOWCAMERA = Copy_SlowCamera,
        CST_STANDALONE_SCORE = SA_Copy_Score,
        CST_PVP_NORMAL = PVP_StateType_Normal,
        CST_PVP_ENDSHOWING = PVP_StateType_EndShowing,
        CST_PVP_SCORE = PVP_StateType_SCORE,

        SST_PVP_READY = (int)LSSceneStateType.SST_PVP_READY,
        SST_PVP_NORMAL = (int)LSSceneStateType.SST_PVP_NORMAL,
        PC_SCENE_PVM_NORMAL = (int)LSSceneStateType.SST_NORMAL,

        ST_IDLE = (int)LSEntityStateType.Idle,
        /// <summary>
        /// The winner's and the loser's end-showing acts.
        /// </summary>
        ST_BEAT_ENDSHOWING_ATTACK = (int)LSEntityStateType.EST_TSPORTS_VICACT,
        ST_BEAT_ENDSHOWING_ATTACK1 = (int)LSEntityStateType.EST_TSPORTS_LOSACT,
    }
}
