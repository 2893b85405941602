namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 162000, apart from the other message id sets.
    /// </summary>
    public static class ObjMessageType
    {
        public const int CALSIUM_PILLAR_DISABLED_MSG = 162000;
    }
}
