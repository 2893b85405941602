namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 141000, apart from the other message id sets.
    /// </summary>
    public static class LSGameMessageID
    {
        /// <summary>
        /// A hero has entered (LSPromotionScene_Ready): the bare 19 of LSDelegateStatic.cs:122.
        /// </summary>
        public const int LSGameMessage_HeroEnterFinished = (int)DgMsgID.HeroEnterFinished;
        /// <summary>
        /// A hero is given the entrance of a new stage (LSPracticeSceneLogic, LSPromotionSceneLogic
        /// RefreshPlayer), as LSPVMSceneLogic sends Trigger_SceneChange: the bare 20.
        /// </summary>
        public const int LSGameMessage_SceneChange = (int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange;
    }
}
