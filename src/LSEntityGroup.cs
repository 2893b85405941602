/*
 * Groups entities and checks the group's behaviours once every LS_FRAME_RATE lockstep updates.
 * With the GroupSurvive behaviour, a member that has waited longer than the group's revive time is
 * assigned a living member to cast the survive skill on it. When every member can revive, all
 * members die at once. Adding an entity also plugs it into the group's message pipe.
 */
using GameData;
using System.Collections.Generic;
using System;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSEntityGroup : LSBase
    {
        int nGroupId;
        List<LSEntity> entityList;
        List<GroupBehaviorType> GroupBehaviorList;
        /// <summary>
        /// Number of UpdateLockstep calls between behaviour checks; tempTime counts the calls.
        /// </summary>
        int IntervalTime = LSDefine.LS_FRAME_RATE;
        int tempTime = 0;
        public LSEntityGroup() { }
        public LSEntityGroup(LSGame game,int groupID,int groupType)
        {
            nGroupId = groupID;
            // Behaviours come from the data for groupType; only the group id is stored.
            GroupBehaviorList = DataLayer.Instance.entityGroupData.GetEntityGroupBehavior(groupType);
            entityList = new List<LSEntity>();
        }

        public void AddEntity(LSEntity lsEntity)
        {
            entityList.Add(lsEntity);
            PlugInMsgPipe(lsEntity);
        }
        public override void Destroy()
        {
            entityList.Clear();
            base.Destroy();
        }
        /// <summary>
        /// Returns on the first IntervalTime − 1 calls, runs the behaviours on the next call, and
        /// then starts over. With IntervalTime N, calls N, 2N, 3N and so on do the work.
        /// </summary>
        public void UpdateLockstep()
        {
            tempTime++;
            if (tempTime < IntervalTime)
                return;
            tempTime = 0;
            for (int k = 0; k < GroupBehaviorList.Count; k++)
            {
                if (GroupBehaviorList[k] == GroupBehaviorType.GroupSurvive)
                {
                    CheckSurviveGroup();
                    continue;
                }
            }
        }
        /// <summary>
        /// Each member waiting longer than its group's WaitReviveTime gets a reviver. bDead stays
        /// true only if every member has CanRevive set, and then every member dies instantly; an
        /// empty group does nothing.
        /// </summary>
        void CheckSurviveGroup()
        {
            bool bDead = true;
            for (int k = 0; k < entityList.Count; k++)
            {
                if(entityList[k].Attribute.WaitingReviveStateTime > entityList[k].EntityGroup.WaitReviveTime)
                {
                    FindGroupMemberRevive(entityList, entityList[k]);
                }
                if (!entityList[k].Attribute.CanRevive)
                    bDead = false;
            }
            if (bDead)
            {
                for (int k = 0; k < entityList.Count; k++)
                {
                    entityList[k].Behavior.DoDead(GameData.DeadType.DEAD_NONE_INSTANT, null);
                }
            }
        }
        /// <summary>
        /// Picks the first other member that is alive, not already using the survive skill and
        /// without that skill queued. It points that member at the one to revive and queues an
        /// HP_RESURGENCE event with the skill. At most one helper is chosen per call, and none if
        /// no member qualifies.
        /// </summary>
        void FindGroupMemberRevive(List<LSEntity> groupEntityList, LSEntity beReviveEntity)
        {
            for (int k = 0; k < groupEntityList.Count; k++)
            {
                LSEntity entity = groupEntityList[k];
                if (entity.PID == beReviveEntity.PID)
                    continue;
                int skillID = entity.EntityGroup.SurviveSkillId;
                if (entity.Attribute.IsAlive && entity.LsSkill.UsingSkillID != skillID && !entity.AISystem.LocomotionState.CheckSkillEventIsExist(skillID))
                {
                    entity.BehaviorData.SurviveTargetPid = beReviveEntity.PID;
                    entity.AISystem.LocomotionState.AddSkillEvent((int)LocomotionType.HP_RESURGENCE, skillID);
                    return;
                }
            }
        }
    }
}
