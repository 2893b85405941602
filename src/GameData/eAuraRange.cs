namespace GameData
{
    /// <summary>
    /// Which of the found entities an aura affects.
    /// </summary>
    public enum eAuraRange
    {
        RangeAll = 0,
        RangeStrongest = 1,
    }
}
