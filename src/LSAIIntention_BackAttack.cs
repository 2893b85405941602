using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The assault from too close (PrepareAssault: the target is inside the prime skill's minimum
    /// range): it backs off at defence pace, facing the target, to the skill's best attack position
    /// on its own side of the target, and strikes (OppoAssault) when the walk is over, from where
    /// it stands if it could not get there.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_BackAttack : LSAIState
    {
        private LSVector SkillBestRange;

        public LSAIIntention_BackAttack()
        {
        }

        public LSAIIntention_BackAttack(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            AISystem.GetSkillAttackBestRange(AISystem.m_PrimeSkillID, out SkillBestRange);
            AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, AISystem.GetBestAttackPosition(SkillBestRange, true), LSPace.Defense, 0, true);
            AISystem.LocomotionState.UpdateEvent();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LSAILocomotionMainState locomotion = AISystem.LocomotionState;
            if (locomotion._isDestinationReached || locomotion._isDestinationUnreachable
                || locomotion._isDestinationNoWay || locomotion._isDestinationBreak)
            {
                AISystem.FaceTarget(true);
                GotoBrotherState((int)LSAI_State.OppoAssault, AISystem.m_PrimeSkillID);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            LSAIIntention_BackAttack src = other as LSAIIntention_BackAttack;
            if (src != null)
                SkillBestRange = GameDataExtension.Overwrite(SkillBestRange, src.SkillBestRange);
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
