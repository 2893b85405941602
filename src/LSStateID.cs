namespace BattleLogic
{
    /// <summary>
    /// State ids by name, as ints: entity states (LST_) and the offline PK and scene states.
    /// </summary>
    public static class LSStateID
    {
        public const int LST_IDLE = (int)GameData.LSEntityStateType.Idle;
        public const int LST_WATCH = (int)GameData.LSEntityStateType.PlayerWatcherActing;
        public const int LST_POSE_LOOP = (int)GameData.LSEntityStateType.PoseIdle;
        public const int LST_BACK_LOOP = (int)GameData.LSEntityStateType.Idle;
        public const int LST_ATTACK = (int)GameData.LSEntityStateType.Attack;
        public const int STATE_OFFLINEPK_COPY_NORMAL = (int)StateType.OfflinePk_StateType_Normal;
        public const int STATE_OFFLINEPK_SCORE = (int)StateType.OfflinePk_StateType_SCORE;
        public const int STATE_ONLINEPK_COPY_ENDSHOWING = (int)StateType.OfflinePk_StateType_EndShowing;
        public const int STATE_ONLINEPK_COPY_SCORE = (int)StateType.OfflinePk_StateType_SCORE;
        public const int STATE_OFFLINEPK_SCENE_READY = (int)LSSceneStateType.SST_OFFLINEPK_READY;
        public const int STATE_OFFLINEPK_SCENE_NORMAL = (int)LSSceneStateType.SST_OFFLINEPK_NORMAL;
        public const int STATE_SCENE_NORAML = (int)LSSceneStateType.SST_NORMAL;
    }
}
