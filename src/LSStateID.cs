namespace BattleLogic
{
    /// <summary>
    /// State ids by name, as ints: entity states (LST_) and the offline PK and scene states.
    /// </summary>
    public static class LSStateID
    {
        public const int LST_IDLE = (int)GameData.LSEntityStateType.Idle;
        public const int LST_WATCH = (int)GameData.LSEntityStateType.PlayerWatcherActing;
        /// <summary>
        /// A free fight's team pose (LSFreeFightScene_Ready): the pose acting, which reports its end
        /// as ServerMsgID.poseFinishAct (= GMSG_T3_SNG_ALL_ACTING_OVER, what the ready waits for).
        /// </summary>
        public const int LST_POSE_LOOP = (int)GameData.LSEntityStateType.Perform;
        /// <summary>
        /// A free fight's back pose before the fight (LSFreeFightScene_Ready): a looping pose, held
        /// until the player's back show is over (GMSG_T3_SNG_ACTION_OVER).
        /// </summary>
        public const int LST_BACK_LOOP = (int)GameData.LSEntityStateType.PoseIdle;
        /// <summary>
        /// Where a free fight's players fight from once it starts (LSFreeFightScene_Normal): out of
        /// their back pose into the stance their moves and skills start from (a hero registers no
        /// Attack state of its own).
        /// </summary>
        public const int LST_ATTACK = (int)GameData.LSEntityStateType.Idle;
        public const int STATE_OFFLINEPK_COPY_NORMAL = (int)StateType.OfflinePk_StateType_Normal;
        public const int STATE_OFFLINEPK_SCORE = (int)StateType.OfflinePk_StateType_SCORE;
        public const int STATE_ONLINEPK_COPY_ENDSHOWING = (int)StateType.OfflinePk_StateType_EndShowing;
        public const int STATE_ONLINEPK_COPY_SCORE = (int)StateType.OfflinePk_StateType_SCORE;
        public const int STATE_OFFLINEPK_SCENE_READY = (int)LSSceneStateType.SST_OFFLINEPK_READY;
        public const int STATE_OFFLINEPK_SCENE_NORMAL = (int)LSSceneStateType.SST_OFFLINEPK_NORMAL;
        public const int STATE_SCENE_NORAML = (int)LSSceneStateType.SST_NORMAL;
    }
}
