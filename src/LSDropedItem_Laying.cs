/*
 * Resting state of a dropped item. On entry it restores blocking and shows the behaviour's main
 * effect at the item's position. The effect is created on the first entry, stored on the
 * behaviour, and only re-enabled later. The position tween is also turned on. On exit the effect
 * is hidden and motion stopped. Ground messages received while lying only halt physical motion.
 */
using GameData;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSDropedItem_Laying : LSEntityMainState
    {
        LSDropedItemBehavior m_Behavior;

        public LSDropedItem_Laying() : base()
        {
        }

        public LSDropedItem_Laying(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {

        }
        protected override void OnStateInit()
        {

            RegisterMsg((int)GameFramework.GameEntityMsgDef.DropItemGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {

            // Assigned on every entry. OnStateEnd reads the effect through this field.
            m_Behavior = Parent.Behavior as LSDropedItemBehavior;
            Parent.Attribute.MakeBlockAttr();

            LVector3 pos = LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos);
            // The effect lives on the behaviour rather than on the state, so re-entering the lying
            // state reuses one effect instead of spawning another.
            if (m_Behavior.effect == null)
                m_Behavior.effect = AbstractVisual.EffectManager.Instance().ActiveEffect(m_Behavior.m_nMainEffectID, Parent, ref pos, true);
            else
            {
                m_Behavior.effect.SetEnable(true);
            }
            AbstractVisual.LSTweenPosition tween = Parent.GetComponent<AbstractVisual.LSTweenPosition>();
            if (tween != null)
                tween.Enable = true;

        }
        protected override void OnStateEnd()
        {
            if (m_Behavior.effect != null)
            {
                m_Behavior.effect.SetEnable(false);
            }

            Parent.Transform.InAir = false;
            Parent.Transform.StopPhysicalTranslate();
        }

        /// <summary>
        /// Left empty, so the base OnUpdate does not run while the item lies.
        /// </summary>
        protected override void OnUpdate()
        {
        }
        public void OnDropOnGround()
        {
            Parent.Transform.StopPhysicalTranslate();
        }
        /// <summary>
        /// The behaviour is copied into this state's own instance, created if missing, so restored
        /// states do not share it with the source.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSDropedItem_Laying)
            {
                LSDropedItem_Laying overValue = other as LSDropedItem_Laying;
                if (overValue.m_Behavior == null)
                {
                    m_Behavior = null;
                }
                else
                {
                    if (m_Behavior == null) m_Behavior = new LSDropedItemBehavior();
                    m_Behavior.Overwrite(overValue.m_Behavior);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
