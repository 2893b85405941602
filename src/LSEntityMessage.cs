namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 135000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMessage
    {
        public const int CMD_CATCH_ADD = 135000;
        public const int CMD_BE_DAMAGE = 135001;
        public const int CMD_HIT_FIVE_WORD_NOT_CLEAR = 135002;
        public const int CMD_ATTACK_ENTITY = 135003;
        public const int CMD_UPDATE_CALL_ENTITY_LIST = 135004;
        public const int CMD_SHOW_COMBO = 135005;
        public const int CMD_ADD_ATTACK_COUNT = 135006;
        public const int CMD_ATTACK_SUCK_BLOOD = 135007;
        public const int CMD_STATE_SKL_BEHIT = 135008;
        /// <summary>
        /// An attack hit (LSHitContext), sent to the attack's owner (LSDamageJusticer.cs:1174-1178): the
        /// engine's hit message 144 that the missile states, passive conditions and launcher states
        /// register.
        /// </summary>
        public const int CMD_HIT_SUCCESS = (int)GameData.eLSEngine.LSSCE_EntityHitSuc;
        public const int CMD_FORBIDDEN_ESCAPE = 135010;
        public const int CMD_FORBIDDEN_ESCAPE_ATTACKER = 135011;
    }
}
