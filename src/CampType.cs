namespace BattleLogic
{
    /// <summary>
    /// Camp numbers with a fixed meaning (LSEntity.Camp, a player seed's camp): the enemy camps of
    /// non-monster targets such as crystals and stakes, and the camp of watchers (20), who look on
    /// and take no part.
    /// </summary>
    public enum CampType
    {
        CampEnemy = GameData.eCampKind.Enemy,
        CampEnemy2 = 5,
        Watcher = 20,
    }
}
