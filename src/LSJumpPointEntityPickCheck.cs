using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Puts a jump point (portal) on the ground-pick map while it is in the world, over its block
    /// area, so the ground cells under it know it (drops are not placed there, heroes standing
    /// there find it).
    /// </summary>
    [Snapshot]
    public class LSJumpPointEntityPickCheck : LSLogicComponent
    {
        /// <summary>Block area registered in AttachToWorld, removed with the same size.</summary>
        private int m_nBlockX;
        private int m_nBlockY;
        private bool m_bOnGround;

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            if (Parent.Attribute == null || m_bOnGround)
                return;
            m_nBlockX = (int)Parent.Attribute.GetAttr(AttrID.role_blockX);
            m_nBlockY = (int)Parent.Attribute.GetAttr(AttrID.role_blockY);
            game.GroundPickManager.AddGroundEntity(Parent, m_nBlockX, m_nBlockY, new Matrix2x2(), new LSVector());
            m_bOnGround = true;
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            if (!m_bOnGround)
                return;
            game.GroundPickManager.RemoveGroundEntity(Parent, m_nBlockX, m_nBlockY, new LSVector());
            m_bOnGround = false;
        }

        public override void ResetOnRecycleByPool()
        {
            m_bOnGround = false;
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSJumpPointEntityPickCheck src = other as LSJumpPointEntityPickCheck;
            if (src != null)
            {
                m_nBlockX = src.m_nBlockX;
                m_nBlockY = src.m_nBlockY;
                m_bOnGround = src.m_bOnGround;
            }
            base.Overwrite(other);
        }
    }
}
