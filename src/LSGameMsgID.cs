namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 143000, apart from the other message id sets.
    /// </summary>
    public static class LSGameMsgID
    {
        /// <summary>
        /// A damage-over-time tick (the per-second damage buffs): the bare 536872480.
        /// </summary>
        public const int DamagePerSecond = (int)DgMsgID.DG_SEED_DAMAGE_PERSECOND;
    }
}
