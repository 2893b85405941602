namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 131000, apart from the other message id sets.
    /// </summary>
    public static class LogicMsgID
    {
        /// <summary>
        /// A logic command for the command manager (LSScenarioAction): the bare 264.
        /// </summary>
        public const int LSCMD_ExecuteCommand = lsMsgID.GameOverCommand;
    }
}
