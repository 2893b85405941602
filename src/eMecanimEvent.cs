namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 114000, apart from the other message id sets.
    /// </summary>
    public static class eMecanimEvent
    {
        /// <summary>
        /// A missile of the same owner reached a launcher (LSHitContext, target the launcher):
        /// LSCollisionManager.cs:200 sends it by this name, LSMissileLauncherBehavior.cs:70 registers the
        /// bare 151.
        /// </summary>
        public const int BeHitFromObj = 151;
        public const int StopMissileAutoAim = 114001;
        public const int StartMissileAutoAim = 114002;
    }
}
