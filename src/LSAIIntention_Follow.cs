/*
 * Keeps a pet near its owner. On begin it runs to a random point around the owner and starts two
 * timers. Every two seconds it tries to register a target and moves to Engage on success. Every
 * second it measures the distance to the owner and hands over to GotoPart when it exceeds
 * _needFollowDistance. A walk that is unreachable or broken also goes to GotoPart. Neither timer
 * re-queues the walk, so the point chosen on begin is the only one this state walks to.
 */
using GameData;
using System;
using libLockstep;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_Follow : LSAIState
    {
        private LSCounter _standByUpdateCounter;
        private LSCounter _followUpdateCounter;

        /// <summary>
        /// One second and two seconds of frames. Each counter is re-armed to its value every time
        /// it fires.
        /// </summary>
        private readonly int MAX_FOLLOW_TIME = Config.FRAME_RATE;
        private readonly int MAX_STANDBY_TIME = 2 * Config.FRAME_RATE;
        public LSAIIntention_Follow()
        {

        }
        public LSAIIntention_Follow(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            _followUpdateCounter = new LSCounter(0);
            _standByUpdateCounter = new LSCounter(0);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            _standByUpdateCounter.Reset(MAX_STANDBY_TIME);
            _followUpdateCounter.Reset(MAX_FOLLOW_TIME);
            // For anything other than a pet with an owner, GetFollowOffset returns LSVector.Zero,
            // and that is the point walked to.
            AISystem.LocomotionState.AddWalkEvent((int)EM_Event_Type.EET_VISIT_DIRECT_SPECIAL, GetFollowOffset(), LSPace.RUN, 0, false);
            AISystem.LocomotionState.UpdateEvent();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_standByUpdateCounter != null)
            {
                // Both counters are checked on every update, and both may request a state change
                // in the same update.
                if (_standByUpdateCounter.Update())
                {
                    _standByUpdateCounter.Reset(MAX_STANDBY_TIME);
                    if (AISystem.RegisterTarget())
                    {
                        GotoBrotherState((int)LSAI_State.LSAI_ENGAGE);
                    }
                }
            }
            if (_followUpdateCounter != null)
            {
                if (_followUpdateCounter.Update())
                {
                    _followUpdateCounter.Reset(MAX_FOLLOW_TIME);
                    if (CheckFollowDistance())
                    {
                        GotoBrotherState((int)LSAI_State.LSAI_GOTO_PART);
                    }
                }
            }
            if (AISystem.LocomotionState._isDestinationUnreachable || AISystem.LocomotionState._isDestinationBreak)
            {
                GotoBrotherState((int)LSAI_State.LSAI_GOTO_PART);
            }
        }

        protected LSVector GetFollowOffset()
        {
            if (Parent.Kind == EM_ENTITY_KIND.EK_PET)
            {
                LSEntity ownerEntity = Parent.Owner;
                if (ownerEntity != null)
                {
                    LSVector vecPos = ownerEntity.Transform.Pos;
                    return GetFollowDestPos(ref vecPos);
                }
            }
            return LSVector.Zero;
        }

        protected LSVector GetFollowDestPos(ref LSVector vecPos)
        {
            // Draws from the shared GameRandom three times: the unit-circle point and one
            // Range(15, 20) roll per axis. Each axis is scaled by its own roll divided by 10. For
            // example, a roll of 15 gives 1.5 times the unit offset on that axis.
            LSVector2 rand = Parent.EntityWorld.GameRandom.insideUnitCircle;
            rand.x = ((rand.x * Parent.EntityWorld.GameRandom.Range(15, 20)) / 10);
            rand.y = ((rand.y * Parent.EntityWorld.GameRandom.Range(15, 20)) / 10);
            LSVector destPos = vecPos + new LSVector(rand.x, 0, rand.y);
            return destPos;
        }

        protected bool CheckFollowDistance()
        {
            LSEntity ownerEntity = Parent.Owner;
            // Without an owner, the pet never counts as too far away.
            if (ownerEntity == null) return false;
            var distance = LSVector.Distance(ownerEntity.Transform.Pos, Parent.Transform.Pos);
            return (Math.Abs(distance) > AISystem._needFollowDistance);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_Follow)
            {
                LSAIIntention_Follow src_state = other as LSAIIntention_Follow;
                // Each counter follows the source: a null source counter clears this one, and a
                // non-null one is created here if absent and then overwritten in place.
                if (src_state._standByUpdateCounter == null)
                {
                    _standByUpdateCounter = null;
                }
                else
                {
                    if (_standByUpdateCounter == null) _standByUpdateCounter = new LSCounter();
                    _standByUpdateCounter.Overwrite(src_state._standByUpdateCounter);
                }
                if (src_state._followUpdateCounter == null)
                {
                    _followUpdateCounter = null;
                }
                else
                {
                    if (_followUpdateCounter == null) _followUpdateCounter = new LSCounter();
                    _followUpdateCounter.Overwrite(src_state._followUpdateCounter);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
