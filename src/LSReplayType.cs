namespace BattleLogic
{
    /// <summary>
    /// Replay kinds by the numbers of LSBattleSeedData.type, past the CopyAndSceneType values.
    /// </summary>
    public enum LSReplayType
    {
        /// <summary>Following (watching) another player's battle.</summary>
        follow = 70,
    }
}
