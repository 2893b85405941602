namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 147000, apart from the other message id sets.
    /// </summary>
    public static class LSMsgSimple
    {
        public const int BuffEvent_OnAddBuff = 147000;
        public const int BuffEvent_OnBuffStacksChanged = 147001;
    }
}
