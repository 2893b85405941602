/*
 * Every member has an explicit value from 0 to 17, so lines can be reordered safely; similar names
 * such as Skill (6), SKILL (7) and Src_Skill (14) are distinct values.
 */
namespace GameData
{
    /// <summary>
    /// Path through which a buff was added (SBuffAddContext.addPath).
    /// </summary>
    public enum eSrcPath
    {
        eSrcPath_None = 0,
        Begin = 1,
        eParsiveSkill = 2,
        analyseFromDirect = 3,
        Count = 4,
        Aura = 5,
        Skill = 6,
        SKILL = 7,
        ESP_FromBuffChange = 8,
        DEFAULT = 9,
        LianHua = 10,
        Action = 11,
        eSrcPath_System = 12,
        eSrcPath_MissileLaunch = 13,
        Src_Skill = 14,
        AddBuff = 15,
        SkillAddBuff = 16,
        eSrcPath_Self = 17,
    }
}
