namespace BattleLogic
{
    /// <summary>Speed factor key (see AnimSpeedModifyType) of a berserk monster's action speed.</summary>
    public enum EM_AnimSpeedModifyType
    {
        BeBerserk = 14,
    }
}
