namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 163000, apart from the other message id sets.
    /// </summary>
    public static class RegisterMessageType
    {
        public const int CActEntNow = 163000;
        public const int GotHit = 163001;
        public const int EnAndExSOOk = 163002;
        public const int EnAndExSFail = 163003;
    }
}
