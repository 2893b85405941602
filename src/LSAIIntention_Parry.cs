/*
 * Holds the fighter in a parry for a few frames. Each update advances m_fCurrTime; once it is more
 * than 4 frames past m_fLastTime, the state sets the maximum skill hit count and returns to
 * Engage. ParryEnd ends the parry early, choosing between a random and a set hit-count maximum
 * before the same switch.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_Parry : LSAIState
    {
        private int m_fLastTime;                                //上一次逻辑帧时间
        private int m_fCurrTime;                                //当前逻辑帧时间

        public LSAIIntention_Parry()
        {

        }
        public LSAIIntention_Parry(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_fLastTime = 0;
            m_fCurrTime = 0;
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            m_fCurrTime++;
            // Both times are zeroed on begin, so the fifth update triggers the switch (5 - 0 > 4).
            // m_fLastTime is then moved up, so the wait restarts if the state keeps running.
            if (m_fCurrTime - m_fLastTime > 4f)
            {
                AISystem.SetMaxSkillHitCounts();
                GotoBrotherState((int)LSAI_State.LSAI_ENGAGE);
                m_fLastTime = m_fCurrTime;
            }
        }

        public void ParryEnd()
        {
            if (AISystem.IsRandomParryCounter())
            {
                AISystem.RandomSkillMaxHitCounts();
            }
            else
            {
                AISystem.SetMaxSkillHitCounts();
            }
            GotoBrotherState((int)LSAI_State.LSAI_ENGAGE);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_Parry)
            {
                LSAIIntention_Parry src_state = other as LSAIIntention_Parry;
                m_fLastTime = src_state.m_fLastTime;
                m_fCurrTime = src_state.m_fCurrTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
