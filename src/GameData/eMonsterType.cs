namespace GameData
{
    /// <summary>
    /// Monster types (AttrID.role_monster_type): 2 elite, 3 boss, 5 small boss, 6 protected.
    /// </summary>
    public enum eMonsterType
    {
        boss = 3,
        smallboss = 5,
    }
}
