using System.Collections.Generic;

namespace GameData
{
    /// <summary>Skill templates (Table/SkillTemplateData.xml): skills and item skills by id.</summary>
    public class SkillTemplateData
    {
        public Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew> dictSkill = new Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew>();
        public Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew> dictItemSkill = new Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew>();

        /// <summary>The skill template; every level shares it. False (template unchanged) when unknown.</summary>
        public bool GetSkillData(int skillID, int level, ref XplSkillTemplateNew.StructSkillTemplateNew skillTemplate)
        {
            XplSkillTemplateNew.StructSkillTemplateNew found;
            if (dictSkill.TryGetValue(skillID, out found))
            {
                skillTemplate = found;
                return true;
            }
            return false;
        }

        public XplSkillTemplateNew.StructSkillTemplateNew GetItemSSkill(int skillID)
        {
            XplSkillTemplateNew.StructSkillTemplateNew result;
            dictItemSkill.TryGetValue(skillID, out result);
            return result;
        }

        /// <summary>
        /// The entity state a skill runs in, named by its LSEntityStateType member (e.g.
        /// "ESS_SkillCasting"); -1 (unknown) for any other name.
        /// </summary>
        public int GetStateIDByString(string stateName)
        {
            LSEntityStateType state;
            if (string.IsNullOrEmpty(stateName) || !System.Enum.TryParse(stateName, false, out state))
            {
                return -1;
            }
            return (int)state;
        }

        /// <summary>Skills are read with the table, so a model's part skills are ready already.</summary>
        public void OnLoadPartSkill(ModelTplData modelTplData)
        {
        }
    }
}
