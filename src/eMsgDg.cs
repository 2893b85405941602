namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 117000, apart from the other message id sets.
    /// </summary>
    public static class eMsgDg
    {
        public const int UPDATE_STEADY_SHIELD = 117000;
        public const int WEAK_SHIELD_BEGIN = 117001;
        public const int WEAK_SHIELD_END = 117002;
    }
}
