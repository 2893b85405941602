using GameData;
using BehaviourData;

namespace BattleLogic
{
    /// <summary>
    /// The assault's dash (PrepareAssault: the target is _needRunDistance or farther away): it runs
    /// to the prime skill's best attack position by the target and strikes (OppoAssault) once it is
    /// there or the target is in the skill's range. A run with no way goes back to Idle; a run that
    /// cannot get there or is broken off ends the assault, and the fight goes on from Engage.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_OppoAssault_Dash : LSAIState
    {
        private LSVector SkillBestRange;

        public LSAIIntention_OppoAssault_Dash()
        {
        }

        public LSAIIntention_OppoAssault_Dash(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            AISystem.GetSkillAttackBestRange(AISystem.m_PrimeSkillID, out SkillBestRange);
            AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, AISystem.GetBestAttackPosition(SkillBestRange, true), LSPace.RUN, 0);
            AISystem.LocomotionState.UpdateEvent();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LSAILocomotionMainState locomotion = AISystem.LocomotionState;
            if (locomotion._isDestinationReached || AISystem.IsTargetInPrimeRange())
            {
                AISystem.FaceTarget(true);
                GotoBrotherState((int)LSAI_State.OppoAssault, AISystem.m_PrimeSkillID);
            }
            else if (locomotion._isDestinationNoWay)
                AISystem.IntentionState.GotoSubState((int)LSAI_IState.Idle, new object[] { true });
            else if (locomotion._isDestinationUnreachable || locomotion._isDestinationBreak)
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            LSAIIntention_OppoAssault_Dash src = other as LSAIIntention_OppoAssault_Dash;
            if (src != null)
                SkillBestRange = GameDataExtension.Overwrite(SkillBestRange, src.SkillBestRange);
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
