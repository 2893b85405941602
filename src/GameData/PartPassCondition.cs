namespace GameData
{
    /// <summary>
    /// Conditions to pass a stage part (PartInfo.PassConditions keys).
    /// </summary>
    public enum PartPassCondition
    {
        KillMonster = 0,
        KillMonsterById = 1,
        CurMonsterBatch = 2,
    }
}
