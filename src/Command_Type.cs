namespace BattleLogic
{
    /// <summary>
    /// Command kinds named by scenario actions; the same numbering as CommandType.
    /// </summary>
    public enum Command_Type : uint
    {
        Scenario = CommandType.ScenarioAction,
    }
}
