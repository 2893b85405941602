namespace BattleLogic
{
    /// <summary>
    /// Start states of a new missile (moving) and missile launcher (created); each is the LSEntityStateType id of the same state.
    /// A moving missile starts in its idle state (MSIdle), which waits its launch time, shows it, enables its collision and routes it to its flight state.
    /// </summary>
    public enum MissileState
    {
        Moving = (int)GameData.LSEntityStateType.MSIdle,
        CrateFly = (int)GameData.LSEntityStateType.MissileLauncherEveryState,
    }
}
