using System.Collections.Generic;

namespace GameData
{
    /// <summary>Shared battle data (Table/CommonData.xml): stick directions, unite skills and common effects.</summary>
    public class CommonData
    {
        public List<InputDirectional> listInputDirectional = new List<InputDirectional>();
        /// <summary>Unite skills of each five-element kind, in order.</summary>
        public Dictionary<FiveElements, List<UniteSkillData>> dictUniteSkill = new Dictionary<FiveElements, List<UniteSkillData>>();
        /// <summary>Effects every battle shows (hits, crits …), preloaded once.</summary>
        public List<string> listCommonEffect = new List<string>();

        public List<InputDirectional> GetInputDirectional()
        {
            return listInputDirectional;
        }

        public UniteSkillData GetUniteSkillData(FiveElements element, int index = 0)
        {
            List<UniteSkillData> list;
            if (dictUniteSkill.TryGetValue(element, out list) && index >= 0 && index < list.Count)
            {
                return list[index];
            }
            return null;
        }

        /// <summary>Number (from 1) of the kind's unite skill that uses the skill; 0 for none.</summary>
        public int GetUniteSkillIndex(FiveElements element, int skillID)
        {
            List<UniteSkillData> list;
            if (dictUniteSkill.TryGetValue(element, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].MainSkillId == skillID || list[i].SubSkillId == skillID || list[i].WaitSkillId == skillID)
                    {
                        return i + 1;
                    }
                }
            }
            return 0;
        }

        public void PreLoad(IPreLoad preload)
        {
            for (int i = 0; i < listCommonEffect.Count; i++)
            {
                preload.AddPreLoadEffect(listCommonEffect[i]);
            }
        }
    }
}
