namespace GameData
{
    /// <summary>
    /// 查找目标时的锁定规则。
    /// </summary>
    public enum eLockType
    {
        enemy_en = 0,
        OnlyBoss,
        BossFirst,
        AllBossFirst,
        NearbyMonster,
        NearbyMonsterToMe,
        MissileList,

        /// <summary>The nearest foe (the track-target search): LSEntitySeekHelper.FindEntitys finds it as NearbyMonster.</summary>
        Nearest = NearbyMonster,
    }
}
