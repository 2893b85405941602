using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Combo gravity (浮空值): each hit taken in the air adds the attack's combo gravity to the
    /// entity's gravity, so long air combos drop the target sooner. Protection, standing up and
    /// idle clear it back to the transform's base gravity; landing ends it too.
    /// </summary>
    [Snapshot]
    public class LSGravityComp : LSLogicComponent
    {
        /// <summary>Combo gravity added since the entity was last on the ground.</summary>
        private int m_nFloatValue;

        public override void InitOnGetFromPool(object param)
        {
            m_nFloatValue = 0;
        }

        public override void ResetOnRecycleByPool()
        {
            m_nFloatValue = 0;
        }

        /// <summary>A hit in the air adds its combo gravity.</summary>
        public void GetHitFloatValue(int comboGravValue)
        {
            if (comboGravValue == 0 || Parent.Transform == null)
                return;
            m_nFloatValue += comboGravValue;
            Parent.Transform.AddGravity(comboGravValue);
        }

        /// <summary>Drops the added combo gravity and restores the base gravity.</summary>
        public void OnClearFloatValue()
        {
            if (m_nFloatValue == 0)
                return;
            m_nFloatValue = 0;
            if (Parent.Transform != null)
                Parent.Transform.ResetGravity();
        }

        public override void Update()
        {
            base.Update();
            // Landing resets the transform's gravity by itself.
            if (m_nFloatValue != 0 && Parent.Transform != null && !Parent.Transform.InAir)
                m_nFloatValue = 0;
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSGravityComp src = other as LSGravityComp;
            if (src != null)
                m_nFloatValue = src.m_nFloatValue;
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSGravityComp src = other as LSGravityComp;
            if (src != null && m_nFloatValue != src.m_nFloatValue)
                OverwriteManager.PushErrorOverwrite(path + "-m_nFloatValue", m_nFloatValue.ToString(), src.m_nFloatValue.ToString());
            base.VerifyOverwrite(path, other);
        }
    }
}
