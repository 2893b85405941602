/*
 * The wait flag bCheckWait and the frame count accTime gate the walk. OnStateBegin arms them and
 * OnUpdate issues the walk once the wait has passed. OnMoveEnd, registered for the intention
 * step-end message, re-arms them only when pathfinding did not succeed. The door position comes
 * from the door data for the current scene. When that position is blocked, it is moved along z
 * until a free point is found.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// GotoNext walks toward the scene's auto-fight door until an enemy is in sight, which it
    /// engages. A failed path is retried one frame later.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_GotoNext : LSAIState
    {
        /// <summary>
        /// accTime counts updates while bCheckWait is set. With MaxWaitTime 1, the walk is issued
        /// on the first update that reaches the check.
        /// </summary>
        private int accTime = 0;
        private readonly int MaxWaitTime = 1;
        private bool bCheckWait = false;
        public LSAIIntention_GotoNext()
        {

        }
        public LSAIIntention_GotoNext(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            base.RegisterMsg<FindPathResult>((int)MsgType.MGT_STATE_INTENTION_STEPEND, OnMoveEnd);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            bCheckWait = true;
            accTime = 0;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // An enemy in sight ends the way to the door: the fighter engages it.
            if (AISystem.RegisterTarget() && AISystem.GetTarget() != null)
            {
                GotoBrotherState((int)LSAI_State.LSAI_ENGAGE);
                return;
            }
            if (bCheckWait)
            {
                accTime++;
                if (accTime >= MaxWaitTime)
                {
                    accTime = 0;
                    bCheckWait = false;
                    GotoNext();
                }
            }
        }

        private void GotoNext()
        {
            DoorData doorData = DataLayer.Instance.doorData;
            // Without door data no walk is queued, and bCheckWait is already false, so the state
            // only waits for a target.
            if (doorData != null)
            {
                //地图更新 stage配置记录所属地图 根据进度决定门的位置
                int SceneID = game.GameModel.SceneID;
                LSVector DesPos = doorData.GetAutoFightFindPathDoorDestPos(SceneID, Parent.Transform.Pos);
                // A blocked door point is first passed through FormatWalkBoundVec, then searched
                // along z. If the search fails, an error is logged and the last point tried is
                // still walked to.
                if (game.GroundPickManager.PointBeBlocked(ref DesPos))
                {
                    DesPos = game.GroundPickManager.FormatWalkBoundVec(DesPos);
                    bool isBlock = GetDoorDestWalkPos(ref DesPos);
                    if (!isBlock)
                    {
                        LSLog.LogError("Stage door is be block stageId:" + SceneID);
                    }
                }
                AISystem.LocomotionState.AddWalkEvent((int)EM_Event_Type.EET_VISIT_DIRECT_SPECIAL, DesPos, LSPace.JOG, 0, false);
                AISystem.LocomotionState.UpdateEvent();
            }
        }


        /// <summary>
        /// 有些门的位置会被障碍物占据影响路径 调整目标点到不被障碍物占用的位置
        /// </summary>
        /// <param name="desPos"></param>
        /// <returns></returns>
        private bool GetDoorDestWalkPos(ref LSVector desPos)
        {
            // Steps the point along z only; both counters move z. It first takes 10 steps of -2000
            // from the start, then goes back to the start and takes 10 steps of +2000. Example:
            // starting at z 5000, it tries 3000 down to -15000, then 7000 up to 25000. It returns
            // true with the first free point, or false with the last point tried (start + 20000)
            // once all 20 are blocked.
            LSVector vec = desPos;
            int xNum = 10;
            int zNum = 10;
            while (game.GroundPickManager.PointBeBlocked(ref vec))
            {
                if (xNum <= 0)
                {
                    if (zNum <= 0)
                    {
                        desPos = vec;
                        return false;
                    }
                }
                //z副
                if (zNum > 0)
                {
                    vec.z -= 2000;
                    zNum--;
                }
                else if (xNum > 0)
                {
                    if (xNum == 10) vec = desPos;
                    vec.z += 2000;
                    xNum--;
                }
            }
            desPos = vec;
            return true;
        }
        public void OnMoveEnd(FindPathResult result)
        {
            // Only a failed path re-arms the wait. accTime was zeroed when the walk was issued, so
            // the retry comes on the next update. A successful arrival leaves the state waiting
            // for a target.
            if (result != FindPathResult.SUCCESS) bCheckWait = true;
            SetDoEventReturnFlag(false);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_GotoNext)
            {
                LSAIIntention_GotoNext src_state = other as LSAIIntention_GotoNext;
                accTime = src_state.accTime;
                bCheckWait = src_state.bCheckWait;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
