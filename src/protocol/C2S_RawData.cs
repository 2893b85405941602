namespace protocol
{
    /// <summary>
    /// Ids of data the battle hands back to the client's own systems (cast to DgMsgID); the numbers
    /// start at 62000.
    /// </summary>
    public enum C2S_RawData
    {
        RefreshPlayerIDData = 62000,
    }
}
