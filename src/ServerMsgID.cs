namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 165000, apart from the other message id sets.
    /// </summary>
    public static class ServerMsgID
    {
        public const int poseFinishAct = 165000;
        /// <summary>
        /// A player (seat) goes through the victory door (door id), sent by AnimProcessVictoryManager: the
        /// bare 183.
        /// </summary>
        public const int enterMapReq = MSG.MSG_CHANGE_SCENE_ENABLE;
    }
}
