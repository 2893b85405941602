/*
 * Builds skill objects from a skill id. When template data exists, the skill is active, or
 * charge-active when that type is asked for. Without data, only the passive type yields a skill,
 * built with no template data. LSSkillConstructionParam bundles the same inputs with defaults of 0
 * and SKILL_TYPE_INACTIVE.
 */
using GameData;
namespace BattleLogic
{
    public class LSSkillConstructionParam
    {
        public LSEntity entity;
        public int nSkillID = 0;
        public int nIndex =0;
        public int nLevel =0;
        public eSkillType type = eSkillType.SKILL_TYPE_INACTIVE;
    }
    public class LSSkillFactory
    {
        /// <summary>
        /// Template data is looked up with a fixed second argument of 1, not level, and finding it
        /// overrides type, so a found skill is never passive. Without data, SKILL_TYPE_PASSIVE
        /// gives an LSPassiveSkill whose Construct receives null skillData. Every other type
        /// returns null, so callers must handle null.
        /// </summary>
        public static LSBaseSkill CreatSkill(LSEntityWorld entityWorld, int skillID, int index, LSEntity entity, int level = 0, eSkillType type = eSkillType.SKILL_TYPE_INACTIVE)
        {
            SkillTemplateData skillTplata = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew skillData = null;
            LSBaseSkill skill = null;
            if (skillTplata.GetSkillData(skillID, 1, ref skillData))
            {
                if (type == eSkillType.SKILL_TYPE_CHARGE_ACTIVE)
                    skill = new LSChargeActiveSkill(entityWorld);
                else
                    skill = new LSActiveSkill(entityWorld);
                skill.Construct(skillID, skillData, entity, index, level);
                return skill;
            }
            switch (type)
            {
                case eSkillType.SKILL_TYPE_PASSIVE :
                    skill = new LSPassiveSkill(entityWorld);
                    skill.Construct(skillID,skillData,entity, index,level);
                    break;
                case eSkillType.SKILL_TYPE_CHIP:
                    break;
                case eSkillType.SKILL_TYPE_ACTIVE:
                    break;
                default:
                    break;
            }
            return skill;
        }
    }

}
