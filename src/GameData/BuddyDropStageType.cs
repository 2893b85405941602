namespace GameData
{
    /// <summary>
    /// What makes a monster drop (BuddyDropUnit.stageKey).
    /// </summary>
    public enum BuddyDropStageType
    {
        /// <summary>Each stageValue percent of HP lost.</summary>
        HurtHp = 1,
        /// <summary>HP left at or below stageValue percent.</summary>
        RemainHp = 2,
    }
}
