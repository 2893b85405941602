namespace BattleLogic
{
    /// <summary>
    /// States of a dropped item; each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum eEntityDropEntitySubState
    {
        Normal = (int)GameData.LSEntityStateType.DropEntityStart,
        PreDeath = (int)GameData.LSEntityStateType.DropEntityEnd,
    }
}
