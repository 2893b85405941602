using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The damage of a skill at one level, made from the skill's level attributes: each value is
    /// nValue + nSection * level.
    /// </summary>
    public class DynamicSkillDataByLevel
    {
        public int m_nSkilllevel;
        public DamageEx m_DamageByLevel = new DamageEx();

        public DynamicSkillDataByLevel()
        {
        }

        public DynamicSkillDataByLevel(int skillID, MatchType matchType, int heroID, int skillLevel)
        {
            m_nSkilllevel = skillLevel;
            SkillLevelBaseData levelData = DataLayer.Instance.skillLevelTplata.GetSkillLevelBaseData(skillID, matchType);
            if (levelData == null || levelData.m_paAttr == null)
                return;
            foreach (KeyValuePair<AttrID, SectionAttrValue> kv in levelData.m_paAttr.dictAttr)
            {
                if (kv.Key == AttrID.CurLevelAttrDesID)
                    continue;
                SectionAttrValue value = new SectionAttrValue();
                value.nValue = kv.Value.nValue + kv.Value.nSection * skillLevel;
                value.nSection = kv.Value.nSection;
                m_DamageByLevel.dictAttr[(int)kv.Key] = value;
            }
        }

        public void Overwrite(DynamicSkillDataByLevel other)
        {
            m_nSkilllevel = other.m_nSkilllevel;
            m_DamageByLevel = new DamageEx();
            m_DamageByLevel.eEleType = other.m_DamageByLevel.eEleType;
            foreach (KeyValuePair<int, SectionAttrValue> kv in other.m_DamageByLevel.dictAttr)
                m_DamageByLevel.dictAttr[kv.Key] = new SectionAttrValue { nValue = kv.Value.nValue, nSection = kv.Value.nSection };
        }
    }
}
