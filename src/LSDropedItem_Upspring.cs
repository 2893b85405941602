/*
 * Bounce phase of a dropped item. Each landing raises a bounce counter kept on the
 * LSTransformDropItem transform and jumps again, with the speed halved for every earlier bounce.
 * Once the counter passes the template's nUpspringCount, the item flies to the player or lies
 * down. Parent.Transform must be an LSTransformDropItem.
 */
using GameData;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSDropedItem_Upspring : LSEntityMainState
    {
        LSDropedItemBehavior m_Behavior;

        public LSDropedItem_Upspring() : base()
        {
        }

        public LSDropedItem_Upspring(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {

        }
        protected override void OnStateInit()
        {
            RegisterMsg((int)GameFramework.GameEntityMsgDef.DropItemGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            m_Behavior = Parent.Behavior as LSDropedItemBehavior;
            ReUpspring();
        }

        private void ReUpspring()
        {
            // The base bounce speed. With nUpspringCount below 1 it is used unchanged for every
            // jump.
            int velY = 833;
            Parent.Attribute.RemoveBlockAttr();
            if (m_Behavior.m_dataDropedTpl.nUpspringCount >= 1)
            {
                // townum becomes 2 raised to (count − 1). A count of 0 or 1 gives 1. A count of 3
                // gives 4, so the speed is 833 / 4 = 208 in integer math.
                int reCount = (((LSTransformDropItem)Parent.Transform).GetUpspringCount());

                int townum = 1;
                for (int i = 0; i < reCount - 1; i++)
                {
                    townum = townum * 2;
                }

                velY = velY / townum;

            }
            Parent.Transform.StartJump(velY, 0);

        }
        protected override void OnStateEnd()
        {
            Parent.Transform.InAir = false;
            Parent.Transform.StopPhysicalTranslate();
        }

        public void OnDropOnGround()
        {
            ((LSTransformDropItem)Parent.Transform).UpspringCountAdd();
            // The counter is raised before the comparison. With nUpspringCount 2, a landing that
            // brings it to 2 bounces again, and one that brings it to 3 leaves the state.
            if (((LSTransformDropItem)Parent.Transform).GetUpspringCount() > m_Behavior.m_dataDropedTpl.nUpspringCount)
            {
                if (m_Behavior.m_dataDropedTpl.flyToSelf)
                {
                    GotoBrotherState((int)LSEntityStateDef.DropedItemMoveToPlayer);
                }
                else
                {
                    Parent.Transform.StopPhysicalTranslate();
                    GotoBrotherState((int)LSEntityStateDef.DropedItemLying);
                }

            }
            else
            {
                ReUpspring();
            }
        }
        /// <summary>
        /// The behaviour is copied into this state's own instance, created if missing, so a
        /// restored state keeps its own copy.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSDropedItem_Upspring)
            {
                LSDropedItem_Upspring overValue = other as LSDropedItem_Upspring;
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
