namespace BattleLogic
{
    /// <summary>
    /// Battle kinds by the numbers of LSBattleSeedData.type (CopyAndSceneType), as the team revive
    /// checks name them.
    /// </summary>
    public enum BattleSeedType : byte
    {
        /// <summary>A team dungeon copy.</summary>
        Dungeon = CopyAndSceneType.team_normal,
        SpecialActivity = 39,
    }
}
