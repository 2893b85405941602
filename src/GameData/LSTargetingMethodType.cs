namespace GameData
{
    /// <summary>
    /// How the AI picks its target (LSAISystem.SetTargetingMethod / RegisterTarget); the value
    /// is the key of the targeting method in the AI's method table.
    /// </summary>
    public enum LSTargetingMethodType
    {
        /// <summary>The closest enemy.</summary>
        PositionClosest = 0,
        PositionFarthest = 1,
        /// <summary>The enemy with the lowest hp.</summary>
        TARGET_LOW_HP_PERCENT = 2,
        HpHighest = 3,
        /// <summary>The unit that attacked this one last.</summary>
        ATTACK_TARGET = 6,
        /// <summary>Moba: the camp's monsters first, by position.</summary>
        eTargetingMethod_SightCamp = 7,
        /// <summary>Team sports: the closest enemy.</summary>
        eEnemyNearestToPit = PositionClosest,
    }
}
