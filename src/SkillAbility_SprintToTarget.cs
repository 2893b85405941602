/*
 * Dashes the entity toward a point offset from a chosen target at a constant velocity for a
 * computed number of frames. It then stops the entity and sends a move event to the missile
 * launcher. Update consumes IsToStart and calls SprintToTarget, which picks the target, sets the
 * frame count and fixes the velocity once. UpDataSprintToTargetTime then counts the frames down on
 * every Update.
 */
using System.Collections.Generic;
using DeepCopy;
using GFramework;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_SprintToTarget : LSSkillAbility
    {
        private AbilityData_SprintToTarget m_data;

        private AbilityData_SprintToTarget data
        {
            get
            {
                if (m_data == null)
                    m_data = Parent.GetSkillAbilityData<AbilityData_SprintToTarget>();
                return m_data;
            }
        }

        private void SprintToTarget()
        {
            LSEntity entity = null;
            // Target sources: type 0 takes the first behaviour target and falls back to the
            // missile target. Type 1 takes the AI agent target. Type 2 takes the first entity
            // found by a search. Any other type, or no result, returns without moving.
            if (data.sprintToTarget.m_nFindTargetType == 0)
            {
                if (Parent.BehaviorData.TargetList.Count > 0)
                {
                    entity = Parent.BehaviorData.TargetList[0];
                }
                if (entity == null)
                {
                    entity = Parent.MissileLauncher.GetMissileTarget();
                }
            }
            else if (data.sprintToTarget.m_nFindTargetType == 1)
            {
                if (Parent.AIBehaviorTree.Enable && Parent.AIBehaviorTree.GetAgentTarget() != null)
                {
                    entity = Parent.AIBehaviorTree.GetAgentTarget();
                }
            }
            else if (data.sprintToTarget.m_nFindTargetType == 2)
            {
                List<LSEntity> enemyList = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, enemyList, data.sprintToTarget.m_emLockType, data.sprintToTarget.m_nSearchArea, 10000000, 1))
                {
                    entity = enemyList[0];
                }
            }

            if (entity == null)
                return;

            // The offset's x is mirrored by the target's facing, and the destination is the target
            // position minus this offset. Example: offset x 100 on a target at 500 with FaceRight
            // set gives x -100, so the destination is x 600.
            LSVector position = data.sprintToTarget.m_vecOffset;
            if (entity.Transform.FaceRight)
            {
                position.x *= -1;
            }
            //The unit of time in config is ms, change to frame. 游戏中以帧为单位 。配置中以毫秒为单位，转换为具体运行帧。
            int duration = data.sprintToTarget.m_nDuration * LSDefine.LS_FRAME_RATE / 1000;
            // Integer division truncates, so for example 100 ms at 5 frames per second becomes 0
            // frames. With reach-stop, the frame count is distance divided by m_nVel, capped by a
            // nonzero duration. Without reach-stop, the count is the duration. Without reach-stop
            // and with zero duration, SprintToTargetTime is left as it was.
            if (duration == 0 && data.sprintToTarget.m_bIsReachStop)
            {
                long distanceMagnitude = LSVector.Distance(Parent.Transform.Pos, entity.Transform.Pos - position);
                data.SprintToTargetTime = distanceMagnitude / data.sprintToTarget.m_nVel;
            }
            else if (duration > 0 && data.sprintToTarget.m_bIsReachStop)
            {
                long distanceMagnitude = LSVector.Distance(Parent.Transform.Pos, entity.Transform.Pos - position);
                data.SprintToTargetTime = distanceMagnitude / data.sprintToTarget.m_nVel;
                //The duration has priority.  //配置时间优先级高
                if (data.SprintToTargetTime > duration)
                {
                    data.SprintToTargetTime = duration;
                }
            }
            else if (duration > 0 && !data.sprintToTarget.m_bIsReachStop)
            {
                data.SprintToTargetTime = duration;
            }

            if (data.SprintToTargetTime > 0)
            {
                // The direction is computed once at the start, so a target that moves afterwards
                // is not followed.
                LSVector velocity = (entity.Transform.Pos - position - Parent.Transform.Pos).normalized * data.sprintToTarget.m_nVel / 10000;
                Parent.Transform.Vel = velocity;

                // FaceRight is set when the destination lies to the entity's left, which matches
                // the mirroring convention used for offsets.
                bool isRight = entity.Transform.Pos.x - position.x - Parent.Transform.Pos.x < 0;
                Parent.Transform.FaceRight = isRight;
            }
        }

        public override void Update()
        {
            if (data.IsToStart)
            {
                data.IsToStart = false;
                SprintToTarget();
            }
            UpDataSprintToTargetTime();
        }



        private void UpDataSprintToTargetTime()
        {
            if (data.SprintToTargetTime > 0)
            {
                // The dash ends when the count reaches zero: velocity is cleared and the launcher,
                // if present, gets the MmissileMove event.
                data.SprintToTargetTime--;
                if (data.SprintToTargetTime == 0)
                {
                    Parent.Transform.Vel = LSVector.Zero;
                    if (Parent.MissileLauncher != null)
                    {
                        // Inside this block the local data is the event and hides the ability-data
                        // property.
                        XplActTemplate.StructActTemplate.FrameData.Event.SendEventToMissile data = new XplActTemplate.StructActTemplate.FrameData.Event.SendEventToMissile();
                        data.m_emMissileEventEnum = eSkillToMissileEvent.MmissileMove;
                        Parent.MissileLauncher.OnSkillSendEventToMissile(data);
                    }
                }
            }
        }
        public override void Overwrite(LSSkillAbility other)
        {
            // A null source clears the local data; otherwise the local data is allocated if needed
            // and overwritten from the source.
            if (IsOverwrote) return;
            if (other is SkillAbility_SprintToTarget)
            {
                var tOwner = other as SkillAbility_SprintToTarget;
                if (tOwner.m_data == null)
                {
                    m_data = null;
                }
                else
                {
                    if (m_data == null) m_data = new AbilityData_SprintToTarget();
                    m_data.Overwrite(tOwner.m_data);
                }

            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
