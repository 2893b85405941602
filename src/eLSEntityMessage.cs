namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 113000, apart from the other message id sets.
    /// </summary>
    public static class eLSEntityMessage
    {
        public const int JumpAnimFinish = 113000;
        /// <summary>
        /// A vehicle has carried its driver through (LSVehiclComponent.OnEntranceDone): the driver's
        /// vehicle entrance state waits for it as BuffMsg.msg_VehicleAnimationEvent.
        /// </summary>
        public const int EnterVehicleDone = (int)BuffMsg.msg_VehicleAnimationEvent;
    }
}
