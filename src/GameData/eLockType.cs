namespace GameData
{
    /// <summary>
    /// 查找目标时的锁定规则。
    /// </summary>
    public enum eLockType
    {
        enemy_en = 0,
        /// <summary>
        /// The nearest foe (the track-target search): LSEntitySeekHelper.FindEntitys finds it as
        /// NearbyMonster.
        /// </summary>
        Nearest = NearbyMonster,
        OnlyBoss = 2,
        BossFirst,
        AllBossFirst,
        NearbyMonster,
        NearbyMonsterToMe,
        MissileList,
    }
}
