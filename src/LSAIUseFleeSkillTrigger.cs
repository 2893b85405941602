using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Lets an AI-driven hero break out of a beating: while active, once the hero has been in hit
    /// reactions for the AI system's _useFleeSkillWhileBeHitDuration frames in a row, it asks for its
    /// flee skill (the first active skill of kind Flee) and starts counting again.
    /// </summary>
    public class LSAIUseFleeSkillTrigger
    {
        private LSAISystem m_AISystem;
        private bool m_bActive = false;
        private int m_nBeHitFrame = 0;

        public LSAIUseFleeSkillTrigger()
        {
        }

        public LSAIUseFleeSkillTrigger(LSAISystem aiSystem)
        {
            m_AISystem = aiSystem;
        }

        public void Active()
        {
            m_bActive = true;
            m_nBeHitFrame = 0;
        }

        public void Deactive()
        {
            m_bActive = false;
            m_nBeHitFrame = 0;
        }

        public void UpdateLockstep()
        {
            if (!m_bActive || m_AISystem == null)
                return;
            LSEntity entity = m_AISystem.Parent;
            if (entity == null || entity.Attribute == null || !entity.Attribute.IsAlive || entity.Behavior == null || entity.Behavior.StateMain == null)
                return;
            if (!(entity.Behavior.StateMain.GetCurrentChildState() is LSEntityState_BaseBeAttack))
            {
                m_nBeHitFrame = 0;
                return;
            }
            m_nBeHitFrame++;
            if (m_nBeHitFrame < m_AISystem._useFleeSkillWhileBeHitDuration)
                return;
            m_nBeHitFrame = 0;
            if (entity.LsSkill == null)
                return;
            foreach (KeyValuePair<int, LSBaseSkill> kv in entity.LsSkill.ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillKind() == eSkillKind.Flee)
                {
                    entity.LsSkill.RequestUseSkill(kv.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the state; the AI system link stays this one's.
        /// </summary>
        public void Overwrite(LSAIUseFleeSkillTrigger other)
        {
            m_bActive = other.m_bActive;
            m_nBeHitFrame = other.m_nBeHitFrame;
        }
    }
}
