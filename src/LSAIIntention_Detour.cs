/*
 * Runs the AI's detour. It sends the fighter running to a point on the target's far side, then
 * checks three things on each update, in this order. A five-second approach timer hands over to
 * the charge attack when it runs out. A periodic random check may cast the opportunity skill while
 * the target is in range. The locomotion flags report how the walk ended. Each random roll is also
 * written into randomParamDic under its own key. unreachableCount survives re-entries, so repeated
 * unreachable walks build up to a forced skill cast.
 */
using GameData;
using System;
using libLockstep;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_Detour : LSAIState
    {
        protected LSCounter _oppoTriggerCounter;
        private LSCounter ApproachTimeCounter;
        private byte unreachableCount = 0;
        /// <summary>
        /// Five seconds of frames. The approach timer is reset to this on every begin and each time
        /// it fires.
        /// </summary>
        private readonly int MAX_APPROACH_TIME = 5 * Config.FRAME_RATE;

        public LSAIIntention_Detour()
        {

        }
        public LSAIIntention_Detour(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            ApproachTimeCounter = new LSCounter(0);
            _oppoTriggerCounter = new LSCounter(0);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            ApproachTimeCounter.Reset(MAX_APPROACH_TIME);
            // The PrepareAttack result decides when the first opportunity check comes. On success
            // it waits _oppoAttackCheckStartDelay frames; otherwise the counter is set to 999999
            // frames.
            if (AISystem.PrepareAttack(BehaviorActionType.ATTACK))
            {
                _oppoTriggerCounter.Reset(AISystem._oppoAttackCheckStartDelay);
            }
            else
            {
                _oppoTriggerCounter.Reset(999999);
            }
            // If there is no living target, a new one is registered. If none can be found, the
            // state returns before bCheckStrikeEnable is set or any walk is queued.
            if (AISystem.GetTarget() == null || !AISystem.GetTarget().Attribute.IsAlive)
            {
                if (!AISystem.RegisterTarget()) return;
            }
            AISystem.bCheckStrikeEnable = true;
            // Queues a running walk to the point from GetDetourOffset, then calls UpdateEvent at
            // once to process the queued event.
            AISystem.LocomotionState.AddWalkEvent((int)EM_Event_Type.EET_VISIT_DIRECT, GetDetourOffset(), LSPace.RUN, 0);
            AISystem.LocomotionState.UpdateEvent();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (ApproachTimeCounter != null)
            {
                // When the approach timer fires, it resets itself and switches to the charge
                // attack. There is no return here, so the checks below still run in the same
                // update.
                if (ApproachTimeCounter.Update())
                {
                    unreachableCount = 0;
                    ApproachTimeCounter.Reset(MAX_APPROACH_TIME);
                    GotoBrotherState((int)LSAI_State.LSAI_CHARGE_ATTACK);
                }
            }

            if (_oppoTriggerCounter != null)
            {
                if (_oppoTriggerCounter.Update())
                {
                    // Each opportunity check re-arms itself for _oppoAttackCheckCycle frames, then
                    // rolls Range(0, 100). For example, with _oppoAttackProb 30, a roll of 29
                    // passes and a roll of 30 does not.
                    _oppoTriggerCounter.Reset(AISystem._oppoAttackCheckCycle);
                    int oppoAttackProb = Parent.EntityWorld.GameRandom.Range(0, 100);
                    if (!randomParamDic.ContainsKey("_oppoAttackProb"))
                    {
                        randomParamDic.Add("_oppoAttackProb", oppoAttackProb);
                    }
                    else
                    {
                        randomParamDic["_oppoAttackProb"] = oppoAttackProb;
                    }
                    // Both the flag and the range test must hold. Casting clears
                    // bCheckStrikeEnable, so this state makes no second opportunity cast until the
                    // flag is set again, which OnStateBegin does.
                    if (AISystem.bCheckStrikeEnable && oppoAttackProb < AISystem._oppoAttackProb)
                    {
                        if (AISystem.IsTargetInOppoRange())
                        {
                            unreachableCount = 0;
                            AISystem.FaceTarget(true);
                            AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_BEHAVIOR, AISystem.m_OppoSkillID);
                            AISystem.bCheckStrikeEnable = false;
                            return;
                        }
                    }
                }
            }
            // The locomotion flags are tested in this order, so only the first one that is set
            // acts in a given update.
            if (AISystem.LocomotionState._isDestinationReached)
            {
                unreachableCount = 0;
                GotoBrotherState((int)LSAI_State.LSAI_OPPORTUNITY_STRIKE);
            }
            else if (AISystem.LocomotionState._isDestinationNoWay)
            {
                AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_GOTO_NEXT, true);
            }
            else if (AISystem.LocomotionState._isDestinationUnreachable)
            {
                // unreachableCount is not reset in OnStateBegin, so it counts across re-entries
                // into Detour. The fourth unreachable result in a row (count 4 > 3) casts the
                // opportunity skill facing the target instead of walking again.
                unreachableCount++;
                if (unreachableCount > 3)
                {
                    AISystem.FaceTarget(true);
                    AISystem.IntentionState.GotoSubState((int)LSAI_State.LSAI_BEHAVIOR, AISystem.m_OppoSkillID);
                    AISystem.bCheckStrikeEnable = false;
                    unreachableCount = 0;
                }
                else
                {
                    // Until that fourth result, a roll under 50 goes to the charge attack and any
                    // other roll starts another detour.
                    int detourToApproachOrCharge = Parent.EntityWorld.GameRandom.Range(0, 100);
                    if (!randomParamDic.ContainsKey("DetourToApproachOrCharge"))
                    {
                        randomParamDic.Add("DetourToApproachOrCharge", detourToApproachOrCharge);
                    }
                    else
                    {
                        randomParamDic["DetourToApproachOrCharge"] = detourToApproachOrCharge;
                    }
                    if (detourToApproachOrCharge < 50) GotoBrotherState((int)LSAI_State.LSAI_CHARGE_ATTACK);
                    else GotoBrotherState((int)LSAI_State.LSAI_DETOUR);
                }
            }
            else if (AISystem.LocomotionState._isDestinationBreak)
            {
                unreachableCount = 0;
                // A broken walk rolls against _beHitCounterProb. Below it, the fighter takes the
                // opportunity strike; otherwise it takes the charge attack.
                int beHitCounterProb = Parent.EntityWorld.GameRandom.Range(0, 100);
                if (!randomParamDic.ContainsKey("_beHitCounterProb"))
                {
                    randomParamDic.Add("_beHitCounterProb", beHitCounterProb);
                }
                else
                {
                    randomParamDic["_beHitCounterProb"] = beHitCounterProb;
                }
                if (beHitCounterProb < AISystem._beHitCounterProb) GotoBrotherState((int)LSAI_State.LSAI_OPPORTUNITY_STRIKE);
                else GotoBrotherState((int)LSAI_State.LSAI_CHARGE_ATTACK);
            }
        }

        /// <summary>
        /// Picks a point offset from the target, on the side away from the fighter on each axis: x
        /// by _approachDistMin and z by _approachOffsetMin. Example: fighter at (5000, y, 3000),
        /// target at the origin, values 2000 and 1000. Both signs flip, giving (-2000, y, -1000)
        /// before FormatWalkBoundVec. An equal coordinate does not count as greater, so its offset
        /// stays positive. With no target, the method returns LSVector.Zero.
        /// </summary>
        protected LSVector GetDetourOffset()
        {
            LSEntity targetEntity = AISystem.GetTarget();
            if (targetEntity == null) return LSVector.Zero;
            LSVector MyPos = Parent.Transform.Pos;
            LSVector TargetPos = targetEntity.Transform.Pos;
            bool bPlusX = (MyPos.x - TargetPos.x) > 0;
            bool bPlusZ = (MyPos.z - TargetPos.z) > 0;
            int distX = AISystem._approachDistMin;
            int distZ = AISystem._approachOffsetMin;
            if (bPlusX) distX = -distX;
            if (bPlusZ) distZ = -distZ;
            // The destination keeps the fighter's own y, so only the ground-plane position comes
            // from the offset.
            TargetPos.y = MyPos.y;
            LSVector DestPos = game.GroundPickManager.FormatWalkBoundVec(new LSVector(distX, 0, distZ) + TargetPos);
            return DestPos;
        }

        /// <summary>
        /// Returns at once when HasOverwrite(this) is true. Otherwise each counter follows the
        /// source: a null source counter clears this one, and a non-null one is created here if
        /// absent and then overwritten in place. unreachableCount is copied as well, so a restored
        /// state keeps its count of unreachable walks.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_Detour)
            {
                LSAIIntention_Detour src_state = other as LSAIIntention_Detour;
                if (src_state._oppoTriggerCounter == null)
                {
                    _oppoTriggerCounter = null;
                }
                else
                {
                    if (_oppoTriggerCounter == null) _oppoTriggerCounter = new LSCounter();
                    _oppoTriggerCounter.Overwrite(src_state._oppoTriggerCounter);
                }
                if (src_state.ApproachTimeCounter == null)
                {
                    ApproachTimeCounter = null;
                }
                else
                {
                    if (ApproachTimeCounter == null) ApproachTimeCounter = new LSCounter();
                    ApproachTimeCounter.Overwrite(src_state.ApproachTimeCounter);
                }
                unreachableCount = src_state.unreachableCount;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);

        }

    }
}
