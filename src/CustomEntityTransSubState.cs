namespace BattleLogic
{
    /// <summary>
    /// States of a jump point: hidden is its closed (created) state, open its idle.
    /// </summary>
    public enum CustomEntityTransSubState
    {
        Hide = (int)GameData.LSEntityStateType.Created,
        Open = (int)GameData.LSEntityStateType.Idle,
    }
}
