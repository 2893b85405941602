namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 130000, apart from the other message id sets.
    /// </summary>
    public static class LocomotionMsgCode
    {
        public const int NewWalk = 130000;
        public const int NewSkill = 130001;
        /// <summary>
        /// A skill ended: LSSkillLogicBase.cs:803 sends it to the entity as LS_MSG.ON_SKILL_END_1, the AI
        /// registers it by this name.
        /// </summary>
        public const int SkillEnd = LS_MSG.ON_SKILL_END_1;
    }
}
