/*
 * Walks once to AISystem.nextPartPos on begin. When the intention step-end message arrives, it
 * clears that position and moves to GotoNext whatever the path result was. OnUpdate adds nothing
 * of its own.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_GotoPart : LSAIState
    {
        private LSVector nextPos;
        public LSAIIntention_GotoPart()
        {

        }
        public LSAIIntention_GotoPart(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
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
            GotoPart();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        private void GotoPart()
        {
            LSVector DestPos = AISystem.nextPartPos;
            // A blocked target is first moved into the walk bounds. If it is still blocked,
            // CalculatePointNotBlockZ adjusts only its z, keeping the same x.
            if (game.GroundPickManager.PointBeBlocked(ref DestPos))
            {
                DestPos = game.GroundPickManager.FormatWalkBoundVec(DestPos);
                if (game.GroundPickManager.PointBeBlocked(ref DestPos))
                {
                    game.GroundPickManager.CalculatePointNotBlockZ(DestPos.x, ref DestPos.z);
                }
            }
            AISystem.LocomotionState.AddWalkEvent((int)EM_Event_Type.EET_VISIT_DIRECT_SPECIAL, DestPos, LSPace.JOG, 0, false);
            AISystem.LocomotionState.UpdateEvent();
        }

        public void OnMoveEnd(FindPathResult result)
        {
            AISystem.SetNextPartPosNull();
            GotoBrotherState((int)LSAI_State.LSAI_GOTO_NEXT);
            SetDoEventReturnFlag(false);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_GotoPart)
            {
                LSAIIntention_GotoPart src_state = other as LSAIIntention_GotoPart;
                nextPos = nextPos.Overwrite(src_state.nextPos);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
