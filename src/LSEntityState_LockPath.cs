/*
 * Moves an entity in a straight line from the LockPath behaviour data's start to its end position,
 * at a constant velocity set on entry, and returns to Idle once the end is reached. Entry
 * parameters give the path way (run, walk, inside or outside walk), whether to face the direction,
 * the path type and a facing flag for inside walks. The result starts as Break. It becomes NoWay
 * when the path is already complete, or Success at the end. On exit it is reported both to the
 * entity and in a PathEndBroadcast. Attack and Dodge keys or an Idle message leave the path early.
 */
namespace BattleLogic
{
    using System;
    using DeepCopy;
    using GameData;
    [Snapshot]
    public class LSEntityState_LockPath : LSEntityState
    {
        #region State Field
        /// <summary>
        /// Path type taken from parameter[2] and passed back in the end broadcast.
        /// </summary>
        PathType type;
        /// <summary>
        /// Outcome reported on exit; it stays Break when the state is left by a key or an Idle
        /// message.
        /// </summary>
        FindPathResult findPathResult;
        PathWay pathWay = PathWay.PW_Run;
        bool facePosition = true;
        LSVector curVel = LSVector.Zero;
        LSVector velDir = LSVector.Zero;
        int speedX = 0;
        int speedZ = 0;
        #endregion

        #region State Action
        public LSEntityState_LockPath() : base()
        {
        }
        public LSEntityState_LockPath(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg((int)MsgType.Idle, OnIdle);
            RegisterMsg<InputKeyDefine>((int)MsgType.KeyDown, OnKeyDown);
        }
        /// <summary>
        /// parameter must hold a PathWay, a bool, a PathType and a bool in positions 0 to 3.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            LSLog.Log(LSLogTag.Task, "-----------LSEntityState_LockPath OnStateBegin");
            findPathResult = FindPathResult.Break;
            pathWay = (PathWay)parameter[0];
            facePosition = (bool)parameter[1];
            type = (PathType)parameter[2];
            bool isOutFactor = (bool)parameter[3];
            // When the entity comes from FreePathMove with the same run or walk animation already
            // playing, that animation is not restarted; inside and outside walks always restart
            // zoulu_02.
            bool isFreePathMove = GetParentState().LastSubStateID == (int)eLSEntityStateType.FreePathMove;
            if(pathWay == PathWay.PW_Run)
            {
                if(!isFreePathMove || Parent.BehaviorData.ModelAniName != "paobu_01")
                    Behavior.PlayAnim("paobu_01", 1000);
            }
            else if(pathWay == PathWay.PW_Walk)
            {
                if(!isFreePathMove || Parent.BehaviorData.ModelAniName != "zoulu_01")
                    Behavior.PlayAnim("zoulu_01", 1000);
            }
            else if(pathWay == PathWay.PW_WalkInside)
            {
                Behavior.PlayAnim("zoulu_02", 1000);
                Parent.Transform.FaceFront = isOutFactor;
            }
            else if (pathWay == PathWay.PW_WalkOutside)
            {
                Behavior.PlayAnim("zoulu_02", 1000);
                Parent.Transform.FaceFront = false;
            }
            if(pathWay == PathWay.PW_Run)
            {
                speedX = (int)Parent.Attribute.RunSpeed.x;
                speedZ = (int)Parent.Attribute.RunSpeed.z;
            }
            else
            {
                speedX = (int)Parent.Attribute.WalkSpeed.x;
                speedZ = (int)Parent.Attribute.WalkSpeed.z;
            }
            var lsPath = Parent.BehaviorData.GetBehaviorData<BehaviorData_LockPath>((int)eBehaviorDataType.LockPath);
            if(!lsPath.IsCompletePath)
            {
                // The direction is normalised with 10000.
                velDir = lsPath.EndPos - lsPath.StartPos;
                velDir.Normalize(10000);
                int lockPathSpeed = lsPath.LockPathSpeed;
                if(pathWay == PathWay.PW_Run)
                {
                    // Running scales the path direction by the RunSpeed components.
                    curVel.x = velDir.x * speedX / 10000;
                    curVel.z = velDir.z * speedZ / 10000;
                }
                else
                {
                    // Other ways use LockPathSpeed divided by 1000: a direction x of 10000 with
                    // LockPathSpeed 300 gives 10000 × 300 / 1000 = 3000.
                    curVel.x = velDir.x * lockPathSpeed / 1000;
                    curVel.z = velDir.z * lockPathSpeed / 1000;
                }	
                if(facePosition)
                    Parent.Transform.SetFaceRight(velDir);
                Parent.Transform.Vel = curVel;
                //类似跳跃的位移，一样是产生位置偏移，表现上需要与跳跃暂时关闭非必要的表现
                //表现部分设为透明
                var ghostingComp = Parent.GhostingComp;
                // Moving with negative z while ghosting is enabled switches to the alternate
                // render, and normal render is restored at the path end and on exit.
                if(ghostingComp != null && ghostingComp.IsEnabled() && velDir.z < 0)
                {   
                    ghostingComp.ChangeNoZhedangRender();
                }   
            }
            else
            {
                // An already completed path reports NoWay and goes to Idle without moving.
                findPathResult = FindPathResult.NoWay;
                GotoBrotherState((int)LSEntityStateType.Idle);
            }
        }

        protected override void OnUpdate()
        {
            // On arrival the ghosting render is restored and the shared path data is marked
            // complete before the switch to Idle.
            if(IsPathEnd())
            {
                var ghostingComp = Parent.GhostingComp;
                if(ghostingComp != null)
                {
                    ghostingComp.ChangeNormalRender();
                }
                Parent.BehaviorData.GetBehaviorData<BehaviorData_LockPath>((int)eBehaviorDataType.LockPath).IsCompletePath = true;
                findPathResult = FindPathResult.Success;
                GotoBrotherState((int)eLSEntityStateType.Idle);
            }
        }

        /// <summary>
        /// The end counts as reached once the entity is ahead of the start along the path (positive
        /// dot product) and at least as far from the start as the end is. With start (0,0,0), end
        /// (100,0,0) and position (100,0,5): dot = 10000 &gt; 0 and 10000 ≤ 10025, so the path
        /// ends. Distances are compared rather than projections, so a sideways offset counts toward
        /// arrival.
        /// </summary>
        private bool IsPathEnd()
        {
            BehaviorData_LockPath bdlp = Parent.BehaviorData.GetBehaviorData<BehaviorData_LockPath>((int)eBehaviorDataType.LockPath);
            long dot = 0;
            LSVector pathDir = bdlp.EndPos - bdlp.StartPos;
            LSVector selfDir = Parent.Transform.Pos - bdlp.StartPos;
            dot = LSVector.Dot(pathDir, selfDir);
        return dot > 0 && LSVector.SqrMagnitude(pathDir) <= LSVector.SqrMagnitude(selfDir);
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            if(InputKeyDefine.Attack == input)            
                GotoBrotherState((int)eLSEntityStateType.Attack);            
            else if(InputKeyDefine.Dodge == input)            
                GotoBrotherState((int)eLSEntityStateType.Roll);
        }

        public void OnIdle()
        {
            GotoBrotherState((int)eLSEntityStateType.Idle);
        }
        
        protected override void OnStateEnd()
        {
            LSLog.Log(LSLogTag.Task, "-----------LSEntityState_LockPath OnStateEnd");
            // The result goes first to the entity as a FindPathResult message and then out as a
            // success flag with the path type. Velocity is zeroed and normal render restored on
            // every exit.
            Parent.ProcessMsg((int)MsgType.FindPathResult, findPathResult);
            bool result;
            if(findPathResult != FindPathResult.Success)
                result = false;
            else
                result = true;
            Parent.Transform.Vel = LSVector.Zero;
            var ghostingComp = Parent.GhostingComp;
            if(ghostingComp != null)
            {
                ghostingComp.ChangeNormalRender();
            }
            Broadcast(DgMsgID.PathEndBroadcast, Parent.BuddyID, (object)type, (object)result);
        }

        #endregion

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            // Own fields are copied only from another lock-path state; the base and custom
            // overwrites run for any source.
            if (other is LSEntityState_LockPath)
            {
                var source = other as LSEntityState_LockPath;
                this.pathWay = source.pathWay;
                this.facePosition = source.facePosition;
                this.curVel = GameDataExtension.Overwrite(curVel, source.curVel);
                this.velDir = GameDataExtension.Overwrite(velDir, source.velDir);
                this.speedX = source.speedX;
                this.speedZ = source.speedZ;
                this.type = source.type;
                this.findPathResult = source.findPathResult;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
            
        }
    }
}
