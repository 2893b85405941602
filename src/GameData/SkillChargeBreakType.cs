namespace GameData
{
    /// <summary>
    /// What breaks a skill charge.
    /// </summary>
    public enum SkillChargeBreakType
    {
        None = 0,
        by_hit_times = 1,
        by_lost_hp_percent = 2,
    }
}
