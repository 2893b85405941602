namespace BattleLogic
{
    /// <summary>
    /// Ids of the team revive states of a hero.
    /// </summary>
    public static class LSCharStateMachineSub
    {
        /// <summary>
        /// Each is the LSEntityStateType id of the same state: a fallen hero waits for a revive,
        /// a teammate revives it, and the revived hero starts again.
        /// </summary>
        public enum StateID
        {
            SID_Stand_ReviveStand = (int)GameData.LSEntityStateType.Dead_DelayRevive,
            SID_ReviveOP = (int)GameData.LSEntityStateType.Player_Helping,
            SID_ReviveStart = (int)GameData.LSEntityStateType.Player_Revive,
        }
    }
}
