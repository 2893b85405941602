namespace BattleLogic
{
    /// <summary>
    /// Entity state a skill returns to; the LSEntityStateType id of idle.
    /// </summary>
    public enum ELSStateType
    {
        IDEL = (int)GameData.LSEntityStateType.Idle,
    }
}
