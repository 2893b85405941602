namespace GameData
{
    /// <summary>
    /// What a charge skill does when the charge fails.
    /// </summary>
    public enum ChargeFailUseSkillType
    {
        StillUse = 0,
        BreakOff = 1,
    }
}
