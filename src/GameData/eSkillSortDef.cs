namespace GameData
{
    /// <summary>
    /// Skill sort (slot) numbers that the code names. A skill's sort is the hotkey it sits on
    /// (InputKeyDefine): the escape skill is the one on the virtual escape key.
    /// </summary>
    public enum eSkillSortDef
    {
        SSD_ESCAPE_COMBAT = (int)InputKeyDefine.VirtualEscape,
        SSD_Team_UniteSkill_Active = 1,
    }
}
