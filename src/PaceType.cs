/// <summary>
/// Movement pace kinds; separate from BattleLogic.PaceType despite identical members.
/// </summary>
public enum PaceType
{
    Run,
    Walk,
    Undefined
}
