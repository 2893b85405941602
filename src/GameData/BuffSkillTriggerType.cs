namespace GameData
{
    /// <summary>
    /// Which skills a skill-cd buff affects (buff parameter 4).
    /// </summary>
    public enum BuffSkillTriggerType
    {
        Any = 0,
        ActiveSkill = 1,
        SortSkill = 2,
    }
}
