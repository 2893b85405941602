namespace BattleLogic
{
    /// <summary>
    /// Named state ids for the copy and scene main states that go to their sub-states by constant.
    /// </summary>
    public static class LSStateName
    {
        /// <summary>
        /// Id of a top copy or scene main state.
        /// </summary>
        public const int StateMain = 1;
        /// <summary>
        /// The first sub-state a practice scene adds: its ready state.
        /// </summary>
        public const int SubStateOfParent0 = (int)LSSceneStateType.SST_PVM_READY;

        public const int StatePvmCopyNormal = (int)StateType.Copy_NORMAL;
        /// <summary>
        /// After an enemy break the PvM copy goes back to its normal state.
        /// </summary>
        public const int StatePvmCopyReady = (int)StateType.Copy_NORMAL;
        public const int StatePvmCopyEnemyBreak = (int)StateType.Copy_ENEMYBREAK;
        public const int StatePvmCopyCopyOverLeave = (int)StateType.Copy_COPYOVER;
        public const int StatePvmCopyScore = (int)StateType.Copy_SCORE;
        public const int StatePvmCopyWaitNext = (int)StateType.Copy_WaitNext;
        public const int StatePauseAction = (int)StateType.Copy_PauseAction;
        public const int StatePromotionCopyNormal = (int)StateType.Promotion_StateType_Normal;
        public const int StatePromotionSceneNormal = (int)LSSceneStateType.SST_PROMOTION_NORMAL;
    }
}
