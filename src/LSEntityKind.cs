namespace BattleLogic
{
    /// <summary>
    /// Kind of an entity (LSEntity.Kind holds it as an int). Every kind from LSEntityKind_ENTITY
    /// through LSEntityKind_SCENEMANAGER is mirrored into the prediction world; the kinds after
    /// it are never predicted. The short names are the same kinds under the names the pool,
    /// the preload and the snapshot code use.
    /// </summary>
    public enum LSEntityKind
    {
        LSEntityKind_ENTITY = 0,        // 玩家英雄
        LSEntityKind_MONSTER = 1,
        LSEntityKind_BROKEN = 2,        // 可破坏物
        LSEntityKind_PIT = 3,
        LSEntityKind_RUDER = 4,
        LSEntityKind_COMMANDER = 5,     // 召唤师/指挥官
        LSEntityKind_SUMMON = 6,        // 召唤物
        LSEntityKind_JUMPPOINT = 7,
        LSEntityKind_AURA = 8,
        LSEntityKind_NPC = 9,
        LSEntityKind_MISSILE = 10,
        LSEntityKind_MISSILE_LAUNCHER = 11,
        LSEntityKind_DROPITEM = 12,
        LSEntityKind_VEHICLE = 13,
        LSEntityKind_SCENEMANAGER = 14,

        // Pooled or preloaded kinds that are not predicted.
        Skill = 15,
        SkillTrigger = 16,
        Bullet = 17,
        Trigger = 18,
        Event = 19,

        Player = LSEntityKind_ENTITY,
        Monster = LSEntityKind_MONSTER,
        BrokenItem = LSEntityKind_BROKEN,
        Pit = LSEntityKind_PIT,
        PitItem = LSEntityKind_PIT,
        Ruder = LSEntityKind_RUDER,
        ForkliftItem = LSEntityKind_RUDER,
        Commander = LSEntityKind_COMMANDER,
        Summoner = LSEntityKind_SUMMON,
        Summon = LSEntityKind_SUMMON,
        JumpPoint = LSEntityKind_JUMPPOINT,
        Warp = LSEntityKind_JUMPPOINT,
        Aura = LSEntityKind_AURA,
        NPC = LSEntityKind_NPC,
        Npc = LSEntityKind_NPC,
        Missile = LSEntityKind_MISSILE,
        missile = LSEntityKind_MISSILE,
        MissileLauncher = LSEntityKind_MISSILE_LAUNCHER,
        MissileLaunch = LSEntityKind_MISSILE_LAUNCHER,
        LauncherEntity = LSEntityKind_MISSILE_LAUNCHER,
        DropItem = LSEntityKind_DROPITEM,
        Vehicle = LSEntityKind_VEHICLE,
    }
}
