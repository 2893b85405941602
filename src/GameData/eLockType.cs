namespace GameData
{
    /// <summary>
    /// 查找目标时的锁定规则。
    /// </summary>
    public enum eLockType
    {
        enemy_en = 0,
        Nearest,
        OnlyBoss,
        BossFirst,
        AllBossFirst,
        NearbyMonster,
        NearbyMonsterToMe,
        MissileList,
    }
}
