namespace GameData
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 137000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMsgID
    {
        /// <summary>
        /// An acting event sent on to each missile (LSMissileLauncher.OnSkillSendEventToMissile): the bare
        /// 68 the missile states register.
        /// </summary>
        public const int LEMID_TRIGGERSENDEVENTTOMISSILE = BattleLogic.LSEventType.ET_CALL_MISSILE;
    }
}
