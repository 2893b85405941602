using System.Collections.Generic;

namespace GameData
{
    /// <summary>Skill templates (Table/SkillTemplateData.xml): skills and item skills by id, and skill state names.</summary>
    public class SkillTemplateData
    {
        public Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew> dictSkill = new Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew>();
        public Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew> dictItemSkill = new Dictionary<int, XplSkillTemplateNew.StructSkillTemplateNew>();
        /// <summary>Entity state id of each skill state name.</summary>
        public Dictionary<string, int> dictStateID = new Dictionary<string, int>();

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

        /// <summary>State id for a skill state name; -1 (unknown) for none.</summary>
        public int GetStateIDByString(string stateName)
        {
            int result;
            if (stateName == null || !dictStateID.TryGetValue(stateName, out result))
            {
                return -1;
            }
            return result;
        }

        /// <summary>Skills are read with the table, so a model's part skills are ready already.</summary>
        public void OnLoadPartSkill(ModelTplData modelTplData)
        {
        }
    }
}
