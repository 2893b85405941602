namespace BattleLogic
{
    /// <summary>
    /// Raw input events a key command carries in Command.input; LSCommandHandler.GetInputKeyDefine
    /// maps them to InputKeyDefine. 0 is no key (movement only).
    /// </summary>
    public enum EntityActorPlayerEvent : ushort
    {
        NONE = 0,
        KEY_Q = 1,
        KEY_W = 2,
        KEY_E = 3,
        KEY_R = 4,
        KEY_SPACE = 5,
        KEY_ENTER = 6,
        KEY_F = 7,
        KEY_G = 8,
        KEY_Y = 9,
        SHORTKEY_SENDFLOWER = 10,
        KEY_SWITCH_CHARACTOR1 = 11,
        KEY_SWITCH_CHARACTOR2 = 12,
        UNITE_SKILL_Q = 13,
        UNITE_SKILL_W = 14,
        SHORTKEY_SKILL_R2 = 15,
        SHORTKEY_EMOJI9 = 16,
        SHORTKEY_EMOJI10 = 17,
        SHIPIN_CHATING = 18,
        KEY_DODGE1 = 19,
        KEY_DODGE2 = 20,
        KEY_DODGE3 = 21,
        KEY_DODGE4 = 22,
        KEY_DODGE5 = 23,
        KEY_T = 24,
        KEY_F_HEAL_FRAME = 25,
    }
}
