namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 165000, apart from the other message id sets.
    /// </summary>
    public static class ServerMsgID
    {
        public const int poseFinishAct = 165000;
        public const int enterMapReq = 165001;
    }
}
