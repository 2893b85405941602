namespace GameData
{
    /// <summary>
    /// Skill type from the skill level config (m_nskilltype).
    /// </summary>
    public enum eSkillType
    {
        SKILL_TYPE_INACTIVE = 0,
        SKILL_TYPE_ACTIVE = 1,
        SKILL_TYPE_PASSIVE = 2,
        Passive = 2,
        SKILL_TYPE_CHARGE_ACTIVE = 3,
        SKILL_TYPE_CHIP = 4,
        Gift = 5,
    }
}
