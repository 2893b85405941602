namespace GameData
{
    /// <summary>
    /// Which setting a scenario show entry applies to an actor.
    /// </summary>
    public enum ShowLooseType
    {
        FACELEFT = 0,
        POS = 1,
        OFFSET = 2,
        GOD = 3,
        HURT = 4,
    }
}
