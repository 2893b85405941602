namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 164000, apart from the other message id sets.
    /// </summary>
    public static class ScriptMsgCode
    {
        public const int SwitchNextAction = 164000;
        public const int NewAction = 164001;
    }
}
