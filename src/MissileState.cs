namespace BattleLogic
{
    /// <summary>
    /// Start states of a new missile (moving) and missile launcher (created); each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum MissileState
    {
        Moving = (int)GameData.LSEntityStateType.MSMove,
        CrateFly = (int)GameData.LSEntityStateType.MissileLauncherEveryState,
    }
}
