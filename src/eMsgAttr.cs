namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 116000, apart from the other message id sets.
    /// </summary>
    public static class eMsgAttr
    {
        /// <summary>
        /// A skill's cooldown starts on its use (use type, ids): LSAttribute.cs:3515 sends it as
        /// DgMsgID.SKILL_COOLDOWN_START, LSBuff_SkillCDCostReduce registers it by this name.
        /// </summary>
        public const int eMsg_UseSkill = (int)DgMsgID.SKILL_COOLDOWN_START;
    }
}
