/*
 * Chases a target and re-steers toward its current position on every frame. The chase ends when
 * the entity gets within a trigger area, the time runs out or no target can be found. On success
 * or failure, the skill can be switched to a configured attack step. Update consumes IsToStart and
 * calls KeepSprintToTarget, which picks the target and makes the first move.
 * UpdataKeepSprintToTargetTime runs while KeepSprintToTargetTime is positive.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;
using GFramework;

namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_TrackTarget : LSSkillAbility
    {
        /// <summary>
        /// Excluded from snapshots and re-fetched from the parent on access. Overwrite copies
        /// nothing for this type.
        /// </summary>
        [IgnoreSnapshot]
        private AbilityData_TrackTarget trackTargetData;

        private AbilityData_TrackTarget data
        {
            get
            {
                if (trackTargetData == null)
                    trackTargetData = Parent.GetSkillAbilityData<AbilityData_TrackTarget>();
                return trackTargetData;
            }
        }

        [IgnoreSnapshot]
        private LSSkillLogicComponent skillLogicComponent;

        protected LSSkillLogicComponent SkillLogicComponent
        {
            get
            {
                if (skillLogicComponent == null)
                    skillLogicComponent = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                return skillLogicComponent;
            }
        }

        public override void Update()
        {
            if (data.IsToStart)
            {
                data.IsToStart = false;
                KeepSprintToTarget();
            }
            UpdataKeepSprintToTargetTime();
        }

        private void KeepSprintToTarget()
        {
            // The first behaviour target overrides the stored target, and the stored one is used
            // only when that list is empty. After that come the missile target and then a
            // nearest-enemy search.
            LSEntity tarEntity = data.Target_KeepSprint;
            if (Parent.BehaviorData.TargetList.Count > 0)
            {
                tarEntity = Parent.BehaviorData.TargetList[0];
            }

            if (tarEntity == null && Parent.MissileLauncher != null)
            {
                tarEntity = Parent.MissileLauncher.GetMissileTarget();
            }
            if (tarEntity == null)
            {
                SearchSprintTarget();
                if (data.Target_KeepSprint != null)
                {
                    tarEntity = data.Target_KeepSprint;
                }
            }
            // On a failed start, a nonzero fail index switches the attack step without calling
            // FinishKeepSprintToTarget. A zero index just stops.
            if (tarEntity == null)
            {
                if (data.keepSprintToTarget.m_nFailActionIdex != 0)
                {
                    PlayTargetIndexAction(data.keepSprintToTarget.m_nFailActionIdex);
                }
                else
                {
                    FinishKeepSprintToTarget();
                }
            }
            else
            {
                data.Target_KeepSprint = tarEntity;
                MoveToSprintTarget();
            }
        }

        /// <summary>
        /// Clears added rage and energy and the hurt list, then sets both the current and next step
        /// to the index. An index at or past maxAttackStep sends the entity to Idle; otherwise
        /// EnableCombieAttack is sent with false.
        /// </summary>
        public void PlayTargetIndexAction(int targetIndex)
        {
            Parent.Attribute.DamageData.ClearAddRageAndEnergy();
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent);
            SkillLogicComponent.nAttackStep = targetIndex;
            SkillLogicComponent.NextStep = SkillLogicComponent.nAttackStep;

            if (!(SkillLogicComponent.nAttackStep < SkillLogicComponent.maxAttackStep))
            {
                Parent.Behavior.StateMain.GotoSubState(LSEntityStateType.Idle);
            }
            else
                Parent.SkillLogic.ProcessMsg((int)LSSkillMsg.LSSkillMsg_EnableCombieAttack, false);
        }
        private void UpdataKeepSprintToTargetTime()
        {
            if (data.KeepSprintToTargetTime > 0)
            {
                // The count is decremented before the checks. With a count of 3, only two Updates
                // steer; the third hits zero and ends with the fail action even when the target is
                // close.
                data.KeepSprintToTargetTime--;
                if (data.Target_KeepSprint == null)
                {
                    SearchSprintTarget();
                }

                if (data.Target_KeepSprint == null)
                {
                    if (data.keepSprintToTarget.m_nFailActionIdex != 0)
                    {
                        PlayTargetIndexAction(data.keepSprintToTarget.m_nFailActionIdex);
                    }
                    FinishKeepSprintToTarget();
                }
                else if (data.KeepSprintToTargetTime == 0)
                {
                    if (data.keepSprintToTarget.m_nFailActionIdex != 0)
                    {
                        PlayTargetIndexAction(data.keepSprintToTarget.m_nFailActionIdex);
                    }
                    FinishKeepSprintToTarget();
                }
                else
                {
                    // Distance is measured at the entity's own height, so height differences are
                    // ignored. MoveToSprintTarget still steers in full 3D.
                    var tPos = new LSVector(data.Target_KeepSprint.Transform.Pos.x, Parent.Transform.Pos.y,
                        data.Target_KeepSprint.Transform.Pos.z);
                    {
                        long distanceMagnitude = LSVector.Distance(Parent.Transform.Pos, tPos);
                        // With no trigger area, being within 10000 stops the entity but keeps the
                        // timer running. The chase then ends only at time-out, with the fail
                        // action.
                        if (distanceMagnitude <= 10000 && data.keepSprintToTarget.m_nTriggerArea <= 0)
                        {
                            Parent.Transform.Vel = LSVector.Zero;
                        }
                        else
                        {
                            MoveToSprintTarget();
                            // The success check comes after steering, so on success the entity
                            // steers once more before FinishKeepSprintToTarget zeroes its
                            // velocity. Example: trigger area 50000 and distance 40000 steer, play
                            // the success step and stop.
                            if (distanceMagnitude <= data.keepSprintToTarget.m_nTriggerArea)
                            {
                                if (data.keepSprintToTarget.m_nSuccessActionIdex != 0)
                                {
                                    PlayTargetIndexAction(data.keepSprintToTarget.m_nSuccessActionIdex);
                                }
                                FinishKeepSprintToTarget();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the nearest entity within m_nSearchArea. If nothing is found,
        /// Target_KeepSprint is left unchanged.
        /// </summary>
        private void SearchSprintTarget()
        {
            var list = new List<LSEntity>();
            if (
                Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, list,
                    eLockType.Nearest, data.keepSprintToTarget.m_nSearchArea, 1000, 1))
            {
                data.Target_KeepSprint = list[0];
            }
        }

        private void MoveToSprintTarget()
        {
            // Speed is m_nVel / 10000, and the direction is recomputed from the current positions
            // on each call.
            LSVector velocity = (data.Target_KeepSprint.Transform.Pos - Parent.Transform.Pos).normalized * data.keepSprintToTarget.m_nVel / 10000;

            bool isRight = data.Target_KeepSprint.Transform.Pos.x < Parent.Transform.Pos.x;
            Parent.Transform.FaceRight = isRight;
            Parent.Transform.Vel = velocity;
        }

        /// <summary>
        /// Zeroing the timer skips the countdown branch on later Updates. Target_KeepSprint is
        /// kept, so the next start reuses it when the behaviour target list is empty.
        /// </summary>
        private void FinishKeepSprintToTarget()
        {
            Parent.Transform.Vel = LSVector.Zero;
            data.KeepSprintToTargetTime = 0;
        }


        public override void Overwrite(LSSkillAbility other)
        {
            // Only the base and custom overwrites run here.
            if (IsOverwrote) return;
            if (other is SkillAbility_TrackTarget)
            {
                var tOwner = other as SkillAbility_TrackTarget;

            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
