using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Skill bookkeeping the behaviour tree asks for. High-priority skills are the opportunity
    /// (powerful) skills of the entity's AI behaviour: each one is queued when it becomes usable
    /// and handed out once. A combo is the behaviour's prime skills in a random order.
    /// </summary>
    [Snapshot]
    public class LSBehaviorTreeAction : LSBase
    {
        private LSEntity m_parent;
        private List<int> m_listHighPrioritySkill = new List<int>();

        public void Init(LSEntity parent, LSGame game)
        {
            m_parent = parent;
            this.game = game;
            m_listHighPrioritySkill.Clear();
        }

        public void InitOnGetFromPool()
        {
            m_listHighPrioritySkill.Clear();
        }

        /// <summary>Queues each opportunity skill that is usable now and not queued yet.</summary>
        public void UpdateLockstep()
        {
            if (m_parent == null || m_parent.Director == null || m_parent.LsSkill == null)
                return;
            List<int> skills = m_parent.Director.GetActionsSkillListByType(BehaviorActionType.OPPO);
            if (skills == null)
                return;
            for (int i = 0; i < skills.Count; i++)
            {
                int skillId = skills[i];
                if (!m_listHighPrioritySkill.Contains(skillId) && m_parent.LsSkill.CheckUsable(skillId, false))
                    m_listHighPrioritySkill.Add(skillId);
            }
        }

        /// <summary>Switches the entity's AI behaviour; skills queued under the old one are dropped.</summary>
        public void ResetBehavior(string behaviorName)
        {
            m_listHighPrioritySkill.Clear();
            if (m_parent != null && m_parent.Director != null)
                m_parent.Director.SetBehavior(behaviorName);
        }

        public bool IsExistHighPrioritySkill()
        {
            return m_listHighPrioritySkill.Count > 0;
        }

        /// <summary>The oldest queued skill, removed from the queue; SKL_INVALID when none.</summary>
        public int DeQueueHighPrioritySkill()
        {
            if (m_listHighPrioritySkill.Count == 0)
                return GlobleDefine.SKL_INVALID;
            int skillId = m_listHighPrioritySkill[0];
            m_listHighPrioritySkill.RemoveAt(0);
            return skillId;
        }

        /// <summary>Fills comboSkills with the behaviour's prime skills in an order drawn from the world's seeded random.</summary>
        public void RandomComboSkill(ref List<int> comboSkills)
        {
            if (comboSkills == null)
                comboSkills = new List<int>();
            if (m_parent == null || m_parent.Director == null)
                return;
            List<int> skills = m_parent.Director.GetActionsSkillListByType(BehaviorActionType.PRIME);
            if (skills == null)
                return;
            comboSkills.AddRange(skills);
            for (int i = comboSkills.Count - 1; i > 0; i--)
            {
                int j = m_parent.EntityWorld.GameRandom.Range(0, i + 1);
                int tmp = comboSkills[i];
                comboSkills[i] = comboSkills[j];
                comboSkills[j] = tmp;
            }
        }

        public void Overwrite(LSBehaviorTreeAction other)
        {
            if (HasOverwrite(this)) return;
            m_parent = SnapshotHelper.Overwrite_LSEntity(m_parent, other.m_parent);
            game = other.game;
            m_listHighPrioritySkill.Clear();
            m_listHighPrioritySkill.AddRange(other.m_listHighPrioritySkill);
        }
    }
}
