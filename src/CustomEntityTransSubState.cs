namespace BattleLogic
{
    /// <summary>
    /// States of a jump point: hidden is its closed (created) state, open its own state.
    /// </summary>
    public enum CustomEntityTransSubState
    {
        Hide = (int)GameData.LSEntityStateType.Created,
        Open = (int)CommonEntityState.JumpPoint_Open,
    }
}
