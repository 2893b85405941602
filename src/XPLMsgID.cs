namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 170000, apart from the other message id sets.
    /// </summary>
    public static class XPLMsgID
    {
        /// <summary>
        /// A catch landed (LSHitContext): LSDamageJusticer.cs:557 sends it to the attacker as
        /// LSEntityMessage.CMD_CATCH_ADD, the skill logic registers it by this name.
        /// </summary>
        public const int OnCatchSucess = LSEntityMessage.CMD_CATCH_ADD;
    }
}
