namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 132000, apart from the other message id sets.
    /// </summary>
    public static class LS_FunctionMsg
    {
        /// <summary>
        /// A passive skill is restored after its replacing skill was used (PassiveSkillEffect):
        /// PassiveSkill.cs:66 registers the bare 258 to reset its conditions.
        /// </summary>
        public const int LS_PASSIVE_SKILLRESTORATION = 258;
        public const int LS_CONSTANT_INSTABILITY = 132001;
        /// <summary>
        /// A skill of a kind was used (eSkillKind, true): LSSkillLogicBase.cs:335 sends it to the entity as
        /// LS_MSG.ON_USE_SKILL_4, LSBoxing registers it by this name.
        /// </summary>
        public const int LS_MAKE_BOXING_DATA = LS_MSG.ON_USE_SKILL_4;
        public const int LS_ADD_BOXING_DATA = 132003;
        public const int LS_INCRESE_BOXING_COMBO = 132004;
    }
}
