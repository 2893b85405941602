namespace BattleLogic
{
    /// <summary>
    /// States the steady shield sends an entity to; hurt and death are the hit and death states, weak has an id no main state registers.
    /// </summary>
    public enum eLSStateMainSubType
    {
        Hurt = (int)GameData.LSEntityStateType.BeHit,
        Death = (int)GameData.LSEntityStateType.Dead,
        SteadyWeak = 1120,
    }
}
