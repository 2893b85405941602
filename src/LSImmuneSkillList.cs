using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Skills the entity cannot be hurt by. Each buff that grants immunity adds its own id list
    /// and removes the same list when it ends, so overlapping buffs do not cancel each other.
    /// </summary>
    [Snapshot]
    public class LSImmuneSkillList : LSLogicComponent
    {
        private List<List<int>> m_listImmune = new List<List<int>>();

        public override void ResetOnRecycleByPool()
        {
            m_listImmune.Clear();
        }

        public void Add(List<int> skillIds)
        {
            if (skillIds != null)
                m_listImmune.Add(skillIds);
        }

        /// <summary>Removes the list added before (the same instance, or else one with the same ids).</summary>
        public void Remove(List<int> skillIds)
        {
            if (skillIds == null)
                return;
            if (m_listImmune.Remove(skillIds))
                return;
            for (int i = 0; i < m_listImmune.Count; i++)
            {
                if (SameIds(m_listImmune[i], skillIds))
                {
                    m_listImmune.RemoveAt(i);
                    return;
                }
            }
        }

        public bool CheckImmuneSkill(int skillId)
        {
            for (int i = 0; i < m_listImmune.Count; i++)
            {
                if (m_listImmune[i].Contains(skillId))
                    return true;
            }
            return false;
        }

        private static bool SameIds(List<int> a, List<int> b)
        {
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSImmuneSkillList src = other as LSImmuneSkillList;
            if (src != null)
            {
                m_listImmune.Clear();
                for (int i = 0; i < src.m_listImmune.Count; i++)
                    m_listImmune.Add(new List<int>(src.m_listImmune[i]));
            }
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSImmuneSkillList src = other as LSImmuneSkillList;
            if (src != null && m_listImmune.Count != src.m_listImmune.Count)
                OverwriteManager.PushErrorOverwrite(path + "-m_listImmune.Count", m_listImmune.Count.ToString(), src.m_listImmune.Count.ToString());
            base.VerifyOverwrite(path, other);
        }
    }
}
