namespace BattleLogic
{
    /// <summary>
    /// Further battle types by the numbers of LSBattleSeedData.type.
    /// </summary>
    public enum eBattleType
    {
        /// <summary>God (deity) battle.</summary>
        eBattleType_God = 38,
    }
}
