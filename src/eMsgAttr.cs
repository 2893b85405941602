namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 116000, apart from the other message id sets.
    /// </summary>
    public static class eMsgAttr
    {
        public const int eMsg_UseSkill = 116000;
    }
}
