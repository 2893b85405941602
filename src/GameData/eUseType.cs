/*
 * All twenty members have explicit values from 0 to 19 and none are aliases, so similar names such
 * as Skill, SKILL, eUseType_Skill and USE_SKILL are four different sources.
 */
namespace GameData
{
    /// <summary>
    /// Where a buff or skill use comes from (SBuffAddContext.eTypeUse).
    /// </summary>
    public enum eUseType
    {
        eType_Entity = 0,
        UugeBossItem = 1,
        Skill = 2,
        eUse_System = 3,
        BuffUse_Passive = 4,
        eUseType_TriggerBuff = 5,
        AddBuff = 6,
        Aura = 7,
        SKILL = 8,
        ET_Ex_TriggerEffect = 9,
        Innate = 10,
        USE_SKILL = 11,
        eUseType_Aura = 12,
        Passive = 13,
        eUseType_Skill = 14,
        Buff = 15,
        eScriptAdd = 16,
        UseType_From_SkillCharge = 17,
        Instance = 18,
        Persists = 19,
    }
}
