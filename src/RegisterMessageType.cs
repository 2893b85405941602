namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 163000, apart from the other message id sets.
    /// </summary>
    public static class RegisterMessageType
    {
        /// <summary>
        /// A commander's entrance is to start now (LSCommanderEntranceMainState.OnAcitveMonsEnter): the entrance
        /// activation a placed monster gets, sent as DgMsgID.ActiveMonsterEnter (LSSceneSpawner).
        /// </summary>
        public const int CActEntNow = (int)DgMsgID.ActiveMonsterEnter;
        /// <summary>
        /// The entity took damage (final damage), registered by LSBossSpecialState: LSDamageJusticer.cs:731
        /// sends it to the target as LSEntityMessage.CMD_BE_DAMAGE.
        /// </summary>
        public const int GotHit = LSEntityMessage.CMD_BE_DAMAGE;
        /// <summary>An entrance step is done: the steps send it as DgMsgID.ActionOk.</summary>
        public const int EnAndExSOOk = (int)DgMsgID.ActionOk;
        /// <summary>An entrance step failed: the steps send it as DgMsgID.ActionFail.</summary>
        public const int EnAndExSFail = (int)DgMsgID.ActionFail;
    }
}
