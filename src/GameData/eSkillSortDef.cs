namespace GameData
{
    /// <summary>
    /// Skill sort (slot) numbers that the code names.
    /// </summary>
    public enum eSkillSortDef
    {
        SSD_ESCAPE_COMBAT = 0,
        SSD_Team_UniteSkill_Active = 1,
    }
}
