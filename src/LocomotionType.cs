namespace BattleLogic
{
    /// <summary>
    /// Codes of locomotion events raised by the entity itself rather than by its intention: a skill
    /// used to recover HP.
    /// </summary>
    public enum LocomotionType
    {
        HP_RESURGENCE = 1,
    }
}
