namespace GameData
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 137000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityMsgID
    {
        public const int LEMID_TRIGGERSENDEVENTTOMISSILE = 137000;
    }
}
