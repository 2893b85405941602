namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 115000, apart from the other message id sets.
    /// </summary>
    public static class eMsg
    {
        public const int TIAOXINGDONGZUO = 115000;
    }
}
