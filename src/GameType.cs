namespace BattleLogic
{
    /// <summary>
    /// Further battle kinds by the numbers of LSBattleSeedData.type, past the CopyAndSceneType
    /// values, as the AI checks name them.
    /// </summary>
    public enum GameType
    {
        GodRunaway = 60,
        LsEdcWar = 61,
        LsRob = 62,
        GodBoss = 63,
        LsGodBoss = 64,
    }
}
