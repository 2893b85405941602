using GameData;
using BehaviourData;

namespace BattleLogic
{
    /// <summary>
    /// The assault's first step (LSAIIntention_Assault begins here). It prepares the prime attack,
    /// the assault's own skill (picking it also lifts the opportunity-strike lock), and goes for
    /// the target by where it stands: in the skill's range it strikes at once (OppoAssault), from
    /// _needRunDistance or farther it dashes (OppoAssault_Dash), inside the skill's minimum range
    /// it backs off first (BackAttack). Otherwise it walks at defence pace to the skill's best
    /// attack position and looks every _primeAttackCheckCycle frames (every frame with
    /// prime_immediateAction) whether the target is in range, walking again when a walk ended short
    /// of it. After _primeTimeOut frames it gives the assault up and engages afresh.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_PrepareAssault : LSAIState
    {
        private LSCounter _primeCheckCounter;
        private LSCounter _primeTimeOutCounter;
        private LSVector SkillBestRange;

        public LSAIIntention_PrepareAssault()
        {
        }

        public LSAIIntention_PrepareAssault(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            _primeCheckCounter = new LSCounter(0);
            _primeTimeOutCounter = new LSCounter(0);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            _primeTimeOutCounter.Reset(AISystem._primeTimeOut);
            _primeCheckCounter.Reset(CheckCycle());
            LSEntity target = AISystem.GetTarget();
            if ((target == null || !target.Attribute.IsAlive) && !AISystem.RegisterTarget())
            {
                AISystem.IntentionState.GotoSubState((int)LSAI_IState.Idle);
                return;
            }
            if (!AISystem.PrepareAttack(BehaviorActionType.PRIME))
            {
                // Nothing to assault with: the fight goes on from Engage.
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
                return;
            }
            target = AISystem.GetTarget();
            LSVector minRange;
            if (AISystem.IsTargetInPrimeRange())
                GotoBrotherState((int)LSAI_State.OppoAssault, AISystem.m_PrimeSkillID);
            else if (LSVector.Magnitude(target.Transform.Pos - Parent.Transform.Pos) >= AISystem._needRunDistance)
                GotoBrotherState((int)LSAI_State.OppoAssault_Dash);
            else if (AISystem.GetSkillAttackMinRange(AISystem.m_PrimeSkillID, out minRange)
                && LSMathUtil.Abs(target.Transform.Pos.x - Parent.Transform.Pos.x) < minRange.x)
                GotoBrotherState((int)LSAI_State.BackAttack);
            else
                WalkToBestPosition();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_primeTimeOutCounter.Update())
            {
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_ENGAGE);
                return;
            }
            if (!_primeCheckCounter.Update())
                return;
            _primeCheckCounter.Reset(CheckCycle());
            LSAILocomotionMainState locomotion = AISystem.LocomotionState;
            if (AISystem.IsTargetInPrimeRange())
                GotoBrotherState((int)LSAI_State.OppoAssault, AISystem.m_PrimeSkillID);
            else if (locomotion._isDestinationNoWay)
                AISystem.IntentionState.GotoSubState((int)LSAI_IState.Idle, new object[] { true });
            else if (locomotion._isDestinationReached || locomotion._isDestinationUnreachable || locomotion._isDestinationBreak)
                WalkToBestPosition();
        }

        private int CheckCycle()
        {
            return AISystem.prime_immediateAction ? 0 : AISystem._primeAttackCheckCycle;
        }

        private void WalkToBestPosition()
        {
            AISystem.GetSkillAttackBestRange(AISystem.m_PrimeSkillID, out SkillBestRange);
            AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, AISystem.GetBestAttackPosition(SkillBestRange, true), LSPace.Defense, 0, true);
            AISystem.LocomotionState.UpdateEvent();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            LSAIIntention_PrepareAssault src = other as LSAIIntention_PrepareAssault;
            if (src != null)
            {
                do {
                    if (src._primeCheckCounter == null) { _primeCheckCounter = null; break; }
                    if (_primeCheckCounter == null) _primeCheckCounter = new LSCounter();
                    _primeCheckCounter.Overwrite(src._primeCheckCounter);
                } while (false);
                do {
                    if (src._primeTimeOutCounter == null) { _primeTimeOutCounter = null; break; }
                    if (_primeTimeOutCounter == null) _primeTimeOutCounter = new LSCounter();
                    _primeTimeOutCounter.Overwrite(src._primeTimeOutCounter);
                } while (false);
                SkillBestRange = GameDataExtension.Overwrite(SkillBestRange, src.SkillBestRange);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
