namespace GameData
{
    /// <summary>
    /// Which entities an aura, adsorb or seek affects, relative to the owner.
    /// </summary>
    public enum eTargetType
    {
        Any = 0,
        Enemy = 1,
        Partner = 2,
        Ally = 3,
        All = 4,
        MeEnemy = 5,
        OtherAlly = 6,
        MissileList = 7,
    }
}
