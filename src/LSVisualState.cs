namespace BattleLogic
{
    /// <summary>
    /// Entity states a scenario puts an actor in; each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum LSVisualState
    {
        VST_POSE = (int)GameData.LSEntityStateType.PoseIdle,
        VST_JUMP = (int)GameData.LSEntityStateType.Jump,
    }
}
