/*
 * Drives the escape. On begin it prepares a normal attack and jogs to a point offset from the
 * target. On each update it reacts to the first locomotion flag that is set: it casts the prime
 * skill on arrival, falls back to GotoNext when there is no way, detours when the point is
 * unreachable and switches to the charge attack when the walk breaks.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_Escape : LSAIState
    {
        public LSAIIntention_Escape()
        {

        }
        public LSAIIntention_Escape(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {

            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            AISystem.PrepareNormalAttack();
            AISystem.LocomotionState.AddWalkEvent((int)EM_Event_Type.EET_VISIT_DIRECT_SPECIAL, GetEscapeOffset(), LSPace.JOG, 0);
            AISystem.LocomotionState.UpdateEvent();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (AISystem.LocomotionState._isDestinationReached)
            {
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_BEHAVIOR, AISystem.GetPrimeSkillAttack());
            }
            else if (AISystem.LocomotionState._isDestinationNoWay)
            {
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_GOTO_NEXT, true);
            }
            else if (AISystem.LocomotionState._isDestinationUnreachable)
            {
                GotoBrotherState((int)LSAI_State.LSAI_DETOUR);
            }
            else if (AISystem.LocomotionState._isDestinationBreak)
            {
                GotoBrotherState((int)LSAI_State.LSAI_CHARGE_ATTACK);
            }
        }

        /// <summary>
        /// Builds the point from the target's position. The new vector's x gets distZ
        /// (_approachOffsetMax + 10000) and its z gets distX (_approachDistMax), each signed toward
        /// the fighter's side. Example: fighter at (1000, y, 1000), target at the origin,
        /// _approachOffsetMax 2000, _approachDistMax 3000. This gives an x offset of 12000 and a z
        /// offset of 3000, so (12000, y, 3000) before FormatWalkBoundVec. With no target, the
        /// method returns LSVector.Zero.
        /// </summary>
        protected LSVector GetEscapeOffset()
        {
            LSEntity targetEntity = AISystem.GetTarget();
            if (targetEntity == null) return LSVector.Zero;
            LSVector MyPos = Parent.Transform.Pos;
            LSVector TargetPos = targetEntity.Transform.Pos;
            bool bPlusX = (MyPos.x - TargetPos.x) > 0;
            bool bPlusZ = (MyPos.z - TargetPos.z) > 0;
            int distX = AISystem._approachDistMax;
            int distZ = AISystem._approachOffsetMax + 10000;
            if (!bPlusX)
            {
                distZ = -distZ;
            }
            if (!bPlusZ)
            {
                distX *= -1;
            }
            TargetPos.y = MyPos.y;
            LSVector finalPos = new LSVector(distZ, 0, distX) + TargetPos;
            LSVector DestPos = game.GroundPickManager.FormatWalkBoundVec(finalPos);
            return DestPos;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_Escape)
            {
                LSAIIntention_Escape src_state = other as LSAIIntention_Escape;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
