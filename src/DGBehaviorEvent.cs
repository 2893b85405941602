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
        public const int OB_ForbidEscape = 105003;
        public const int OB_ForbidEscape_Target = 105004;
        public const int OB_FinishForbidEscape = 105005;
    }
}
