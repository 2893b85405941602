namespace GameData
{
    /// <summary>
    /// Skill lists of a hero by weapon (HeroTplData.dicListSkill keys).
    /// </summary>
    public enum SkillRangeType
    {
        SkillRangeType_Default = 0,
    }
}
