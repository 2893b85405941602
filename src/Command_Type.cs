namespace BattleLogic
{
    /// <summary>
    /// Command kinds named by scenario actions; the same numbering as CommandType.
    /// </summary>
    public enum Command_Type : uint
    {
        /// <summary>
        /// An entity's scenario action agreed by a seat (ScenarioAction_LSEntityAction): the scenario
        /// synchronizer starts it on OneTimeCommandType.ScenaePerformOk.
        /// </summary>
        Scenario = OneTimeCommandType.ScenaePerformOk,
    }
}
