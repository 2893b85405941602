namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 107000, apart from the other message id sets.
    /// </summary>
    public static class DGEvent
    {
        public const int DA_AttackSuc = 107000;
    }

    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 106000, apart from the other message id sets.
    /// </summary>
    public static class DgEvent
    {
        public const int DS_ShowPopMessageTips = 106000;
    }
}
