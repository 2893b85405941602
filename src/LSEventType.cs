namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 140000, apart from the other message id sets.
    /// </summary>
    public static class LSEventType
    {
        /// <summary>
        /// An acting event for a missile (SendEventToMissile): LSMissileState_AutoAim.cs:54 registers the
        /// bare 68, LSMissileState_Stretch this name.
        /// </summary>
        public const int ET_CALL_MISSILE = 68;
    }
}
