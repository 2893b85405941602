namespace BattleLogic
{
    /// <summary>
    /// The game-flow triggers that copy logic, copy states and entities send one another on the
    /// message pipes (copy over, scene change, end shows).
    /// </summary>
    public static class LSGameState
    {
        /// <summary>Message ids, numbers from 181000 apart from the other message id sets.</summary>
        public enum LSGameEngineTrigger
        {
            Trigger_CopyOver = 181000,
            Trigger_StopShowGOGO,
            /// <summary>
            /// A hero is given the entrance of a new stage (EntranceParam) after being put at its start:
            /// LSPVMSceneLogic.RefreshPlayer sends it by this name, as LSDelegateStatic.cs:129 sends the
            /// bare 20; LSHeroEntranceMainState registers it.
            /// </summary>
            Trigger_SceneChange = 20,
            Trigger_StopSearchDropItem = 181003,
            Trigger_CopyOverShow,
            Trigger_CloseShow,
        }
    }
}
