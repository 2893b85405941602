namespace BattleLogic
{
    /// <summary>
    /// Entrance states by role; the monster entrance is the MonsWaitLeave id its entrance main state starts in.
    /// </summary>
    public enum LSEntranceStateType
    {
        ENTRANCE_STATE_ENTER = (int)LSEntityEntranceStateType.MonsWaitLeave,
    }
}
