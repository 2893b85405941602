namespace GameData
{
    /// <summary>
    /// Skill sorts by the name LSActiveSkill gives them; the escape sort is eSkillSortDef's.
    /// </summary>
    public enum eSkillSort
    {
        ESCAPE = eSkillSortDef.SSD_ESCAPE_COMBAT,
    }
}
