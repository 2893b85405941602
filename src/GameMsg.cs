namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 126000, apart from the other message id sets.
    /// </summary>
    public static class GameMsg
    {
        public const int GameMsg_OnSwitchBrother = 126000;
    }
}
