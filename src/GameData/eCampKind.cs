namespace GameData
{
    /// <summary>
    /// Camp of an entity (LSEntity.Camp).
    /// </summary>
    public enum eCampKind
    {
        MONSTER = 0,
        TEAM_1 = 1,
        TEAM_2 = 2,
        Enemy = 3,
        CAMP_TEMPORARY = 4,
    }
}
