namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 102000, apart from the other message id sets.
    /// </summary>
    public enum BuffMsg
    {
        msg_ReadyToDie = 102000,
        msg_OnhurtInfo,
        msg_VehicleAnimationEvent,
        msg_Explode,
        msg_aerationbegin,
        msg_aerationend,
        /// <summary>
        /// A hero's exit step is done (LSHeroEntranceState_Leave): the steps send it as DgMsgID.ActionOk.
        /// </summary>
        msg_AllModelSetready = (int)DgMsgID.ActionOk,
    }
}
