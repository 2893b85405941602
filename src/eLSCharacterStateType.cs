namespace BattleLogic
{
    /// <summary>
    /// Character states hits look at; each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum eLSCharacterStateType
    {
        CHARACTER_STATE_AIR = (int)GameData.LSEntityStateType.Behavior_InAir,
        CHARACTER_STATE_CHARGING = (int)GameData.LSEntityStateType.ChargingSkill,
    }
}
