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
    }
}
