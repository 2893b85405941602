namespace BattleLogic
{
    /// <summary>
    /// Events the battle broadcasts on Global.Messenger for the client's guide and UI. Numbers
    /// from 50000, apart from the other message id enums.
    /// </summary>
    public enum MessengerEventDef
    {
        /// <summary>
        /// Show or hide the guide's first death card (argument: show).
        /// </summary>
        BrodeFirstDeadCard = 50000,
    }
}
