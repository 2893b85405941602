namespace protocol
{
    /// <summary>
    /// Ids of server notifications as they are passed on to the battle's messengers (cast to
    /// DgMsgID); the numbers start at 60000, apart from the battle's own message ids.
    /// </summary>
    public enum S2C_Protocol
    {
        S2CPickDropItemNtf = 60000,
        G2CPickDropNtf,
    }
}
