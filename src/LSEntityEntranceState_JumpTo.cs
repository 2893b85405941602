using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Entrance or exit step JumpTo: the entity jumps up at jumpSpeed (map units a second) and
    /// falls back under gravity (LSDefine.PhysicsGravity, units a second squared) to the ground
    /// under it; landed, the step is done. A jump speed of 0 or less is done at once.
    /// parameter[0]: the jump speed.
    /// </summary>
    [Snapshot]
    public class LSEntityEntranceState_JumpTo : LSEntityEntranceState
    {
        /// <summary>Vertical speed in map units a frame, up positive.</summary>
        private long m_nSpeedY;
        private bool m_bJumping;

        public LSEntityEntranceState_JumpTo()
        {
        }

        public LSEntityEntranceState_JumpTo(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            int jumpSpeed = parameter != null && parameter.Length > 0 ? (int)parameter[0] : 0;
            m_bJumping = jumpSpeed > 0;
            if (!m_bJumping)
            {
                EntranceStepDone(true);
                return;
            }
            m_nSpeedY = jumpSpeed / LSDefine.LS_FRAME_RATE;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!m_bJumping)
                return;
            LSVector pos = Parent.Transform.Pos;
            pos.y += m_nSpeedY;
            m_nSpeedY -= LSDefine.PhysicsGravity / (LSDefine.LS_FRAME_RATE * LSDefine.LS_FRAME_RATE);
            long ground = game.GroundPickManager.CalculatePointHeight(ref pos);
            if (m_nSpeedY < 0 && pos.y <= ground)
            {
                pos.y = ground;
                m_bJumping = false;
            }
            Parent.Transform.SetPos(pos, false);
            if (!m_bJumping)
                EntranceStepDone(true);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSEntityEntranceState_JumpTo o = other as LSEntityEntranceState_JumpTo;
            if (o != null)
            {
                m_nSpeedY = o.m_nSpeedY;
                m_bJumping = o.m_bJumping;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
