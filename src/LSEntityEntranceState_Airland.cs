using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Entrance step Airland: the entity, placed in the air, drops at jumpSpeed (map units a
    /// second) to the ground under it; landed, the step is done. One already on the ground, or a
    /// speed of 0 or less, is done at once.
    /// parameter[0]: the drop speed.
    /// </summary>
    [Snapshot]
    public class LSEntityEntranceState_Airland : LSEntityEntranceState
    {
        /// <summary>Drop in map units a frame.</summary>
        private long m_nSpeed;
        private bool m_bFalling;

        public LSEntityEntranceState_Airland()
        {
        }

        public LSEntityEntranceState_Airland(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            int speed = parameter != null && parameter.Length > 0 ? (int)parameter[0] : 0;
            m_nSpeed = speed / LSDefine.LS_FRAME_RATE;
            LSVector pos = Parent.Transform.Pos;
            m_bFalling = m_nSpeed > 0 && pos.y > game.GroundPickManager.CalculatePointHeight(ref pos);
            if (!m_bFalling)
                EntranceStepDone(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!m_bFalling)
                return;
            LSVector pos = Parent.Transform.Pos;
            long ground = game.GroundPickManager.CalculatePointHeight(ref pos);
            pos.y -= m_nSpeed;
            if (pos.y <= ground)
            {
                pos.y = ground;
                m_bFalling = false;
            }
            Parent.Transform.SetPos(pos, false);
            if (!m_bFalling)
                EntranceStepDone(true);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSEntityEntranceState_Airland o = other as LSEntityEntranceState_Airland;
            if (o != null)
            {
                m_nSpeed = o.m_nSpeed;
                m_bFalling = o.m_bFalling;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
