using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// A combo the AI is playing: the skills that follow a prime skill, in order. The AI asks for
    /// the current skill until the combo is reset.
    /// </summary>
    [Snapshot]
    public class BehaviorComboData
    {
        private List<int> m_listSkillID = new List<int>();
        private int m_nIndex;

        public BehaviorComboData()
        {
        }

        public BehaviorComboData(List<int> skillIDs)
        {
            if (skillIDs != null)
                m_listSkillID.AddRange(skillIDs);
        }

        /// <summary>The next skill of the combo (each call moves on), or SKL_INVALID at its end.</summary>
        public int GetCurComboSkillID()
        {
            if (m_nIndex >= m_listSkillID.Count)
                return GameData.GlobleDefine.SKL_INVALID;
            return m_listSkillID[m_nIndex++];
        }

        public void Reset()
        {
            m_nIndex = 0;
        }

        public void Overwrite(BehaviorComboData other)
        {
            m_listSkillID.Clear();
            m_listSkillID.AddRange(other.m_listSkillID);
            m_nIndex = other.m_nIndex;
        }
    }
}
