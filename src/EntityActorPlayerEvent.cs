namespace BattleLogic
{
    /// <summary>
    /// Raw input events a key command carries in Command.input; LSCommandHandler.GetInputKeyDefine
    /// maps them to InputKeyDefine. 0 is no key (movement only). The first six are the battle
    /// buttons, one more than their hotkey slot: 1 the attack key (SPACE, slot 0), 2 to 6 the skill
    /// keys Q, W, E, R and F (slots 1 to 5; LSGameInput.OnUIKeySkill treats 2 to 6 as skills).
    /// </summary>
    public enum EntityActorPlayerEvent : ushort
    {
        NONE = 0,
        KEY_SPACE = 1,
        KEY_Q = 2,
        KEY_W = 3,
        KEY_E = 4,
        KEY_R = 5,
        KEY_F = 6,
        KEY_ENTER = 7,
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
        /// <summary>The key a key-controlled launcher listens for (InputKeyDefine.KeyB, LSMissileLauncher.OnKeyDown).</summary>
        KEY_B = 26,
    }
}
