namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 114000, apart from the other message id sets.
    /// </summary>
    public static class eMecanimEvent
    {
        public const int BeHitFromObj = 114000;
        public const int StopMissileAutoAim = 114001;
        public const int StartMissileAutoAim = 114002;
    }
}
