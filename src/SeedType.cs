namespace BattleLogic
{
    /// <summary>
    /// Seed kinds as plain numbers of LSBattleSeedData.type (CopyAndSceneType values).
    /// </summary>
    public static class SeedType
    {
        /// <summary>A team copy.</summary>
        public const int stSeedTypeTeamCopy = (int)CopyAndSceneType.team_normal;
    }
}
