namespace GameData
{
    /// <summary>
    /// How two camps stand to each other. Ally and CampSelf mean the same camp; Enemy and
    /// CampEnemy mean different camps.
    /// </summary>
    public enum eCampRelationship
    {
        Ally = 1,
        CampSelf = 1,
        Enemy = 2,
        CampEnemy = 2,
    }
}
