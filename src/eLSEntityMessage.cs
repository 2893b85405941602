namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 113000, apart from the other message id sets.
    /// </summary>
    public static class eLSEntityMessage
    {
        public const int JumpAnimFinish = 113000;
        public const int EnterVehicleDone = 113001;
    }
}
