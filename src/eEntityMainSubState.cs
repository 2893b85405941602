namespace BattleLogic
{
    /// <summary>
    /// States of a breakable item; each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum eEntityMainSubState
    {
        Born = (int)GameData.LSEntityStateType.Broken,
        Die = (int)GameData.LSEntityStateType.BrokenEnd,
    }
}
