namespace GameData
{
    /// <summary>
    /// Which skill-slot attribute family a skill reads (cooldown start, enable, passive switch).
    /// </summary>
    public enum eAttrSkillUseType
    {
        eAttrSkillUseType_None = 0,
        eAttrSkillUseType_1 = 1,
        eAttrSkillUseType_2 = 2,
        eAttrSkillUseType_Combi = 3,
        eAttrSkillUseType_Unite = 4,
        eAttrSkillUseType_Passive = 5,
        UsePreSkill = 6,
        Type_SkillSort = 7,
        SKILL = 8,
        SKILL_RATIO = 9,
    }
}
