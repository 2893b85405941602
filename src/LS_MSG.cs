namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 133000, apart from the other message id sets.
    /// </summary>
    public static class LS_MSG
    {
        public const int ATTACK_PLAY_ACTION = 133000;
        public const int ON_USE_SKILL_1 = 133001;
        /// <summary>
        /// A skill was used (skill id), sent to the entity (LSSkillLogicBase): SkillTriCondition.cs:51
        /// registers the bare 155.
        /// </summary>
        public const int ON_USE_SKILL_2 = 155;
        public const int ON_USE_SKILL_4 = 133003;
        public const int ON_CANCEL_GLOBAL_SKILL = 133004;
        public const int ON_SKILL_END_1 = 133005;
        public const int CANCEL_CUR_BOXING_THROW = 133006;
    }
}
