namespace protocol
{
    /// <summary>
    /// Ids of data the client raises itself for the battle as if it came from a server (cast to
    /// DgMsgID); the numbers start at 61000.
    /// </summary>
    public enum S2C_RawData
    {
        S2CLocalDropItem = 61000,
        S2CLocalDropEventItem,
        S2CLocalDropEventItems,
    }
}
