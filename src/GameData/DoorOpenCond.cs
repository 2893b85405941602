namespace GameData
{
    /// <summary>
    /// Condition types that open a stage door.
    /// </summary>
    public enum DoorOpenCond
    {
        SPAWN_POINT_CLEAN_UP = 0,
        DEAD_TARGET_MONSTERS = 1,
        DEAD_TARGET_MONSTERS_IN_TIME = 2,
        NONE = 3,
        DEAD_TEMPLATE_MONSTERS_IN_TIME = 4,
        PICK_ITEM_NUM_IN_TIME = 5,
        ATTACK_TARGET_NUM_IN_TIME = 6,
        BREAK_BODY_IN_TIME = 7,
        TARGET_ALIVE_IN_TIME = 8,
        PLAYER_GET_BUFF_IN_TIME = 9,
        MONSTER_BE_WEAK_IN_TIME = 10,
        MONSTER_BE_ATTACK_BY_FIVE_IN_TIME = 11,
        PUSH_ITEM_COMPLETE = 12,
        SCENARIO_FINISH = 13,
        PVM_GAMEOVER_WAIT_NEXT = 14,
        COMPLETE_GAME_EVENT = 15,
    }
}
