namespace GameData
{
    /// <summary>
    /// How an entity died; picks the death performance and what follows it.
    /// </summary>
    public enum DeadType
    {
        None = 0,
        Null = 0,
        Normal = 1,
        /// <summary>A ground kill (LSAttribute): the same normal death that plays the death acting.</summary>
        normal = Normal,
        ENormal = 3,
        eFrom_HuoShao = 4,
        HitBack = 5,
        DirectDead = 6,
        DAMAGE = 7,
        HIT = 8,
        Common = 9,
        MonsterAddHp = 10,
        DAMAGES = 11,
        DELETE_ENTITY = 12,
        SkillDead = 13,
        DEAD_NONE_INSTANT = 14,
        Death = 15,
        CommonSlay_DontExecuteScenario = 16,
        CommonSlay_DirectExecuteScenario = 17,
        DeadAboveAirLand = 18,
        NomalEntranceDead = 19,
        Dissolve = 20,
        TRANSFER = 21,
        DISAPPEAR = 22,
        QuickMask = 23,
        Real = 24,
        ESelfDestroy = 25,
        SpecialAir = 26,
        Throw = 27,
        DEAD_BY_ENEMY = 28,
        DEAD_NEXT_WAVE = 29,
        Demon = 30,
        Clear = 31,
        DEAD_SUCCESS = 32,
        OwnerDead = 33,
    }
}
