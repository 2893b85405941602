namespace BattleLogic
{
    /// <summary>
    /// Commands a world sends down its message pipes, numbers from 182000 apart from the other
    /// message id sets: Cmd_Reset_PlayerTeam follows a reconnect, once the teams are sorted again.
    /// </summary>
    public enum CommandID
    {
        Cmd_Reset_PlayerTeam = 182000,
    }
}
