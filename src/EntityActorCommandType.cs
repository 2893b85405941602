namespace BattleLogic
{
    /// <summary>
    /// Command kinds an entity's LSCommandHandler acts on; the same numbering as CommandType.
    /// </summary>
    public enum EntityActorCommandType : uint
    {
        /// <summary>Joystick or skill key (CommandType.Joystick).</summary>
        KEY_DOWN_EVENT = 1,
        /// <summary>Keyboard key; input holds an InputKeyDefine value.</summary>
        KEYBOARD_EVENT = 2,
        BROTHER_SWITCH = 3,
        INTEND_BLOOD = 4,
        SLOW = 5,
        PLAYER_CONNECTION_LOST = 7,
        PLAYER_CONNECTION_RECOVER = 8,
        SCENARIO_APPEND = 9,
        HEART_BEATS = 19,
    }
}
