namespace GameData
{
    /// <summary>
    /// Which targets a buff or aura may attach to, by their life state.
    /// </summary>
    public enum eBuffAttachMode
    {
        All = 0,
        OnlyAlive = 1,
        OnlyDie = 2,
        OnlyGod = 3,
        ETH = 4,
    }
}
