using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Runs or walks the entity along the path that LSEntityPathManager found for it
    /// (LSBehavior.TryFindPath enters this state), one point after the other at the entity's run or
    /// walk speed per frame. Like LSEntityState_LockPath it reports Success at the end of the path,
    /// NoWay when there is no path and Break when it is left early.
    /// </summary>
    [Snapshot]
    public class LSEntityState_MoveTo : LSEntityState
    {
        PathType type;
        FindPathResult findPathResult;
        PathWay pathWay = PathWay.PW_Run;
        bool facePosition = true;
        /// <summary>
        /// Index of the path point the entity is heading for.
        /// </summary>
        int pathIndex = 0;

        public LSEntityState_MoveTo() : base()
        {
        }

        public LSEntityState_MoveTo(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg((int)MsgType.Idle, OnIdle);
        }

        /// <summary>
        /// parameter: PathWay, facePosition, PathType and whether the path starts to the right.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            findPathResult = FindPathResult.Break;
            pathWay = (PathWay)parameter[0];
            facePosition = (bool)parameter[1];
            type = (PathType)parameter[2];
            pathIndex = 0;
            XplActTemplate.StructActTemplate acting = BehaviorData.GetActiveActing(pathWay == PathWay.PW_Run ? "Run" : "Walk");
            if (acting != null)
                Behavior.PlayAct(acting, false, 0, false);

            if (GetPath() == null)
            {
                findPathResult = FindPathResult.NoWay;
                GotoBrotherState((int)LSEntityStateType.Idle);
                return;
            }
            MoveOn();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            MoveOn();
        }

        private List<LSVector> GetPath()
        {
            List<LSVector> path = Parent.EntityWorld.EntityPathManager.GetEntityMoveList(Parent.BuddyID);
            return path != null && path.Count > 0 ? path : null;
        }

        /// <summary>
        /// Skips the points already reached and sets the velocity toward the next one, no farther
        /// than the point; past the last point the move ends with Success.
        /// </summary>
        private void MoveOn()
        {
            List<LSVector> path = GetPath();
            LSVector pos = Parent.Transform.Pos;
            while (path != null && pathIndex < path.Count && path[pathIndex].x == pos.x && path[pathIndex].z == pos.z)
                pathIndex++;
            if (path == null || pathIndex >= path.Count)
            {
                findPathResult = FindPathResult.Success;
                GotoBrotherState((int)LSEntityStateType.Idle);
                return;
            }

            LSVector speed = pathWay == PathWay.PW_Run ? Parent.Attribute.RunSpeed : Parent.Attribute.WalkSpeed;
            LSVector dist = new LSVector(path[pathIndex].x - pos.x, 0, path[pathIndex].z - pos.z);
            LSVector dir = dist;
            dir.Normalize(10000);
            LSVector vel = new LSVector(dir.x * speed.x / 10000, 0, dir.z * speed.z / 10000);
            // The last step lands on the point itself.
            if (LSMathUtil.Abs(dist.x) <= LSMathUtil.Abs(vel.x) && LSMathUtil.Abs(dist.z) <= LSMathUtil.Abs(vel.z))
                vel = dist;
            if (facePosition)
                Parent.Transform.SetFaceRight(dist);
            Parent.Transform.Vel = vel;
        }

        public void OnIdle()
        {
            GotoBrotherState((int)LSEntityStateType.Idle);
        }

        /// <summary>
        /// Tells the owner how the move ended (MsgType.FindPathResult, PathEndBroadcast) and stops.
        /// </summary>
        protected override void OnStateEnd()
        {
            Parent.ProcessMsg((int)MsgType.FindPathResult, findPathResult);
            Parent.Transform.Vel = LSVector.Zero;
            Broadcast(DgMsgID.PathEndBroadcast, Parent.BuddyID, (object)type, (object)(findPathResult == FindPathResult.Success));
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityState_MoveTo)
            {
                var source = other as LSEntityState_MoveTo;
                this.type = source.type;
                this.findPathResult = source.findPathResult;
                this.pathWay = source.pathWay;
                this.facePosition = source.facePosition;
                this.pathIndex = source.pathIndex;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
