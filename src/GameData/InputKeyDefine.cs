namespace GameData
{
    /// <summary>
    /// Logical input keys. Values from Skill_A up to key_num are skill hotkey slots (the index into
    /// the hotkey table, CreateFromScript_BattleData.MAX_SKILL_HOTKEY long); several names share a
    /// slot. Fixed slots used by PutHotkey: 0 normal attack, 5 buff/effect skill, 7 dodge, 8 and 9
    /// fast move, 20 charge, 22 run, 23 erupt, 24 talent. Values past key_num are keys that fire no
    /// hotkey skill; the negative value marks "no key".
    /// </summary>
    public enum InputKeyDefine
    {
        __INVALID__ = -1,
        INVALID = -1,
        None = -1,
        Key_NULL = -1,

        Skill_A = 0,
        Attack = 0,
        KeyAttack = 0,
        KEY_ATTACK = 0,
        KEY_NORMAL = 0,
        PhysicAttack = 0,
        J = 0,
        SLOT1_ACK = 0,
        /// <summary>The attack key of the keyboard (EntityActorPlayerEvent.KEY_SPACE).</summary>
        SPACE = 0,
        Q = 1,
        W = 2,
        E = 3,
        R = 4,
        SKill4 = 4,
        F = 5,
        G = 6,
        Dodge = 7,
        KEY_DODGE = 7,
        Parry = 7,
        SLOT2_PARRY = 7,
        KEY_DODGE1 = 7,
        KEY_DODGE2 = 7,
        KEY_DODGE3 = 7,
        KEY_DODGE4 = 7,
        KEY_DODGE5 = 7,
        SkillFastMove = 8,
        UniqueSkill = 10,
        Y = 10,
        UniqueSkill2 = 11,
        SwitchHero = 12,
        SWITCH_CHARACTOR1 = 12,
        SWITCH_CHARACTOR2 = 13,
        Preposition_Atk = 14,
        Preposition_Jump_Atk = 15,
        Air_Atk = 16,
        SkillGroundAttack = 17,
        buttonJump2 = 18,
        Button3 = 19,
        StorageUnit = 20,
        CHARGING = 20,
        Rushjackin = 21,
        KEY_T = 22,
        SHORTKEY_SKILL_R2 = 23,
        KEY_F_HEAL_FRAME = 24,
        VirtualEscape = 25,
        ENTER = 26,
        /// <summary>Number of hotkey slots.</summary>
        key_num = 27,

        LongPressUnique = 28,
        Q_UNITE = 29,
        W_UNITE = 30,
        SHORTKEY_SENDFLOWER = 31,
        SHORTKEY_EMOJI9 = 32,
        SHORTKEY_EMOJI10 = 33,
        SHIPIN_CHATING = 34,
        IV_JOYSTICK_UP = 35,
        IV_JOYSTICK_DOWN = 36,
        IV_JOYSTICK_LEFT = 37,
        IV_JOYSTICK_RIGHT = 38,
        ChangeOperateInput = 39,
        KeyB = 40,
        L = 41,
        F2 = 42,
        F6 = 43,
        /// <summary>Past every key; also "no key found".</summary>
        Max = 44,
    }
}
