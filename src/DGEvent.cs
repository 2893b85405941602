namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 107000, apart from the other message id sets.
    /// </summary>
    public static class DGEvent
    {
        /// <summary>
        /// The entity's attack hit (LSHitContext), registered by LSBehavior: LSDamageJusticer.cs:1176 sends
        /// it to the attack owner's behaviour as LSEntityMessage.CMD_HIT_SUCCESS.
        /// </summary>
        public const int DA_AttackSuc = LSEntityMessage.CMD_HIT_SUCCESS;
    }

    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 106000, apart from the other message id sets.
    /// </summary>
    public static class DgEvent
    {
        public const int DS_ShowPopMessageTips = 106000;
    }
}
