namespace BattleLogic
{
    public enum RestrictDefine
    {
        Stun,
        Halt,
        Sleep,
        Grounded,
        /// <summary>
        /// Count equals the number of restrictions, 4; add new ones above it.
        /// </summary>
        Count,
        /// <summary>
        /// The last restriction: arrays indexed by restriction hold Busy + 1 entries.
        /// </summary>
        Busy = Count - 1,
    }
}
