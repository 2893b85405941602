namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 122000, apart from the other message id sets.
    /// </summary>
    public static class EntityMsgID
    {
        public const int EME_EndStateEnd = 122000;
    }
}
