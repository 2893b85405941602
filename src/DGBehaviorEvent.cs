namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 105000, apart from the other message id sets.
    /// </summary>
    public static class DGBehaviorEvent
    {
        public const int AttackCatch = (int)DgMsgID.CatchRelease;
        public const int DamageTargetOnly = 105001;
        /// <summary>
        /// The combo count rose (count): LSScoreParam.cs:156 sends the bare 93 to the hero's behaviour,
        /// LSBehavior registers it by this name.
        /// </summary>
        public const int ComboTimesIncrease = 93;
        /// <summary>
        /// The entity may not escape (source, frames): LSDamageJusticer.cs:2983/2987 send it to the target
        /// as LSEntityMessage.CMD_FORBIDDEN_ESCAPE.
        /// </summary>
        public const int OB_ForbidEscape = LSEntityMessage.CMD_FORBIDDEN_ESCAPE;
        /// <summary>
        /// The attacker holds a target that may not escape (target): LSDamageJusticer.cs:2988 sends it as
        /// LSEntityMessage.CMD_FORBIDDEN_ESCAPE_ATTACKER.
        /// </summary>
        public const int OB_ForbidEscape_Target = LSEntityMessage.CMD_FORBIDDEN_ESCAPE_ATTACKER;
        public const int OB_FinishForbidEscape = 105005;
    }
}
