namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 171000, apart from the other message id sets.
    /// </summary>
    public static class DgGameMsg
    {
        public const int GameMsg_MpAdd = 171000;
        public const int GameMsg_MpMinus = 171001;
    }
}
