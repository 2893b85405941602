using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Entrance or exit step MoveTo: the entity runs from the entrance's start position (when it
    /// has one) to its end position for the entity's seat, at its run speed, and then tells the
    /// owning entrance state that the step is done (DgMsgID.ActionOk). An entrance without an end
    /// position (no list and no vecEndPos) is done at once.
    /// parameter[0]: the EntranceParam.
    /// </summary>
    [Snapshot]
    public class LSEntityEntranceState_MoveTo : LSEntityEntranceState
    {
        private LSVector m_target;
        private bool m_bMoving;

        public LSEntityEntranceState_MoveTo()
        {
        }

        public LSEntityEntranceState_MoveTo(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_bMoving = false;
            EntranceParam entrance = parameter != null && parameter.Length > 0 ? parameter[0] as EntranceParam : null;
            int seat = Parent.IsCharacter ? Parent.SeatIndex : 0;
            if (entrance == null || ((entrance.listEndPos == null || entrance.listEndPos.Count == 0) && entrance.vecEndPos == LSVector.Zero))
            {
                EntranceStepDone(true);
                return;
            }
            if (entrance.listStartPos != null && entrance.listStartPos.Count > 0)
                Parent.Transform.SetPos(entrance.GetStartPos(seat), false);
            m_target = entrance.GetEndPos(seat);
            m_bMoving = true;
            XplActTemplate.StructActTemplate acting = BehaviorData.GetActiveActing("Run");
            if (acting != null)
                Behavior.PlayAct(acting, false, 0, false);
            MoveOn();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (m_bMoving)
                MoveOn();
        }

        /// <summary>
        /// Sets the velocity toward the end position, the last step landing on it; once there the
        /// step is done.
        /// </summary>
        private void MoveOn()
        {
            LSVector pos = Parent.Transform.Pos;
            LSVector dist = new LSVector(m_target.x - pos.x, 0, m_target.z - pos.z);
            if (dist.x == 0 && dist.z == 0)
            {
                m_bMoving = false;
                Parent.Transform.Vel = LSVector.Zero;
                EntranceStepDone(true);
                return;
            }
            LSVector speed = Parent.Attribute.RunSpeed;
            LSVector dir = dist;
            dir.Normalize(10000);
            LSVector vel = new LSVector(dir.x * speed.x / 10000, 0, dir.z * speed.z / 10000);
            if (LSMathUtil.Abs(dist.x) <= LSMathUtil.Abs(vel.x) && LSMathUtil.Abs(dist.z) <= LSMathUtil.Abs(vel.z))
                vel = dist;
            Parent.Transform.SetFaceRight(dist);
            Parent.Transform.Vel = vel;
        }

        protected override void OnStateEnd()
        {
            Parent.Transform.Vel = LSVector.Zero;
            base.OnStateEnd();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSEntityEntranceState_MoveTo o = other as LSEntityEntranceState_MoveTo;
            if (o != null)
            {
                m_target = o.m_target;
                m_bMoving = o.m_bMoving;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
