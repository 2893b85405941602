namespace BattleLogic
{
    /// <summary>Speed factor key (see AnimSpeedModifyType) of the pause a boss's camera halt puts on every entity.</summary>
    public enum FreezeModifySpeedGroupType
    {
        BossHaltCamera = 15,
    }
}
