/*
 * Builds on the shared strike behaviour of LSAIIntention_BaseStrike. It supplies the opportunity
 * skill when entered without one and clears _isStriking on exit. Once the base marks the skill as
 * finished, it drops the current target and any last attacker, then sends the whole intention back
 * to Engage or GotoNext.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_OpportunityStrike : LSAIIntention_BaseStrike
    {
        public LSAIIntention_OpportunityStrike()
        {

        }
        public LSAIIntention_OpportunityStrike(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        /// <summary>
        /// Entered without a skill (Engage, Detour, a finished approach), it strikes with the
        /// opportunity skill it prepares now.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            if (parameter == null || parameter.Length == 0)
            {
                AISystem.PrepareAttack(BehaviorActionType.OPPO);
                parameter = new object[] { AISystem.m_OppoSkillID };
            }
            base.OnStateBegin(parameter);
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            AISystem._isStriking = false;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();


            // m_bIsSkillEnd comes from the base strike state. It is cleared after handling, so the
            // hand-over runs once per finished skill.
            if (m_bIsSkillEnd)
            {//技能结束
                // The old target is released before RegisterTarget is called again, so the choice
                // between Engage and GotoNext rests on a fresh registration.
                AISystem.UnregisterTarget();
                if (AISystem.lastAttacker != null)
                {
                    AISystem.lastAttacker = null;
                    AISystem.hasLastAttacker = false;
                }
                // Engage and GotoNext are states of the intention itself (this strike also runs
                // inside Engage), so the intention goes there.
                if (AISystem.RegisterTarget())
                {
                    AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
                }
                else
                {
                    AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_GOTO_NEXT);
                }
                m_bIsSkillEnd = false;
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_OpportunityStrike)
            {
                LSAIIntention_OpportunityStrike src_state = other as LSAIIntention_OpportunityStrike;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
