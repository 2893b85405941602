using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Skill level data (Table/SkillLevelTempData.xml) by skill id, with per match type
    /// overrides, and skill charge data.
    /// </summary>
    public class SkillLevelTempData
    {
        public Dictionary<int, SkillLevelBaseData> dictLevelData = new Dictionary<int, SkillLevelBaseData>();
        /// <summary>Level data that replaces the default in one match type.</summary>
        public Dictionary<MatchType, Dictionary<int, SkillLevelBaseData>> dictMatchTypeLevelData = new Dictionary<MatchType, Dictionary<int, SkillLevelBaseData>>();
        public Dictionary<int, SkillChargeData> dictChargeData = new Dictionary<int, SkillChargeData>();

        public SkillLevelBaseData GetSkillLevelBaseData(int skillID, MatchType matchType)
        {
            SkillLevelBaseData result;
            Dictionary<int, SkillLevelBaseData> overrides;
            if (dictMatchTypeLevelData.TryGetValue(matchType, out overrides) && overrides.TryGetValue(skillID, out result))
            {
                return result;
            }
            dictLevelData.TryGetValue(skillID, out result);
            return result;
        }

        public SkillChargeData GetSkillChargeData(int chargeID)
        {
            SkillChargeData result;
            dictChargeData.TryGetValue(chargeID, out result);
            return result;
        }
    }
}
