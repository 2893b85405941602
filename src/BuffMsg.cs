namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 102000, apart from the other message id sets.
    /// </summary>
    public enum BuffMsg
    {
        msg_ReadyToDie = 102000,
        /// <summary>
        /// The entity took damage (final damage): LSDamageJusticer.cs:731 sends it to the target as
        /// LSEntityMessage.CMD_BE_DAMAGE, the hypnotised hero's state registers it by this name.
        /// </summary>
        msg_OnhurtInfo = LSEntityMessage.CMD_BE_DAMAGE,
        msg_VehicleAnimationEvent = 102002,
        msg_Explode,
        msg_aerationbegin,
        msg_aerationend,
        /// <summary>
        /// A hero's exit step is done (LSHeroEntranceState_Leave): the steps send it as DgMsgID.ActionOk.
        /// </summary>
        msg_AllModelSetready = (int)DgMsgID.ActionOk,
    }
}
