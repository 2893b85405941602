/*
 * Skill cooldown mode: ALONE is 0, COMMON is 1.
 */
namespace BattleLogic
{
    public enum RechangeSkillCDType
    {
        ALONE = 0,    //单独
        COMMON = 1,
    }
}
