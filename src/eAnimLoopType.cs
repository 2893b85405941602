namespace BattleLogic
{
    /// <summary>
    /// How a missile starts its animation, as the speed argument of LSBehavior.PlayAnim (per
    /// mille): NORMAL plays it at its own speed.
    /// </summary>
    public enum eAnimLoopType
    {
        NORMAL = 1000,
    }
}
