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
            Trigger_SceneChange,
            Trigger_StopSearchDropItem,
            Trigger_CopyOverShow,
            Trigger_CloseShow,
        }
    }
}
