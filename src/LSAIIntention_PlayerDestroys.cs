using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A player's AI whose assault target is a bomb (LSAIIntention_Assault) destroys it: it runs to
    /// its normal attack's best attack position by the bomb and hits it with the normal attack,
    /// again each time a hit is over, until the bomb is gone; then it takes a new target and
    /// engages, or walks on when none is left.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_PlayerDestroys : LSAIState
    {
        private bool m_bStriking = false;
        private LSVector SkillBestRange;

        public LSAIIntention_PlayerDestroys()
        {
        }

        public LSAIIntention_PlayerDestroys(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int)LocomotionMsgCode.SkillEnd, OnSkillEnd);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_bStriking = false;
            AISystem.PrepareNormalAttack();
            WalkToBomb();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LSEntity bomb = AISystem.GetTarget();
            if (bomb == null || !bomb.Attribute.IsAlive)
            {
                if (AISystem.RegisterTarget())
                    GotoBrotherState((int)LSAI_State.LSAI_ENGAGE);
                else
                    GotoBrotherState((int)LSAI_State.LSAI_GOTO_NEXT);
                return;
            }
            if (m_bStriking)
                return;
            LSAILocomotionMainState locomotion = AISystem.LocomotionState;
            if (AISystem.IsTargetInNormalRange())
            {
                m_bStriking = true;
                AISystem.FaceTarget(true);
                locomotion.AddSkillEvent((int)LocomotionMsgCode.NewSkill, AISystem.m_NormalAttackID);
                locomotion.UpdateEvent();
            }
            else if (locomotion._isDestinationReached || locomotion._isDestinationUnreachable
                || locomotion._isDestinationNoWay || locomotion._isDestinationBreak)
                WalkToBomb();
        }

        public void OnSkillEnd()
        {
            m_bStriking = false;
            SetDoEventReturnFlag(false);
        }

        private void WalkToBomb()
        {
            AISystem.GetSkillAttackBestRange(AISystem.m_NormalAttackID, out SkillBestRange);
            AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, AISystem.GetBestAttackPosition(SkillBestRange, true), LSPace.RUN, 0, true);
            AISystem.LocomotionState.UpdateEvent();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            LSAIIntention_PlayerDestroys src = other as LSAIIntention_PlayerDestroys;
            if (src != null)
            {
                m_bStriking = src.m_bStriking;
                SkillBestRange = GameDataExtension.Overwrite(SkillBestRange, src.SkillBestRange);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
