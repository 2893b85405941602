/*
 * Short hop for a dropped item. On entry it stops blocking and jumps upward at a fixed speed. On
 * the ground message it blocks again and moves to the lying state. Leaving the state clears the
 * in-air flag and stops motion.
 */
using GameData;
using DeepCopy;
using GF = GameFramework;
namespace BattleLogic
{
    [Snapshot]
    public class LSDropedItem_Flying : LSEntityMainState
    {
        /// <summary>
        /// Both speeds are derived only from constants, so they are left out of snapshots. The
        /// division is integer: at 30 fps dropItemVelY is 59600 / 30 = 1986.
        /// </summary>
        [IgnoreSnapshot]
        int dropItemVelX = (198 * 100) / LSDefine.LS_FRAME_RATE;
        [IgnoreSnapshot]
        int dropItemVelY = (596 * 100) / LSDefine.LS_FRAME_RATE;

        public LSDropedItem_Flying() : base()
        {
        }
        public LSDropedItem_Flying(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg((int)GF.GameEntityMsgDef.DropItemGround, OnDropOnGround);
        }
        protected override void OnStateBegin(object[] parameter)
        {
            Parent.Attribute.RemoveBlockAttr();
            // Jumps only vertically, with a horizontal speed of 0.
            Parent.Transform.StartJump(dropItemVelY, 0);

        }
        protected override void OnStateEnd()
        {
            Parent.Transform.InAir = false;
            Parent.Transform.StopPhysicalTranslate();
        }

        public void OnDropOnGround()
        {
            Parent.Attribute.MakeBlockAttr();
            GotoBrotherState((int)LSEntityStateDef.DropedItemLying);
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSDropedItem_Flying)
            {
                LSDropedItem_Flying overValue = other as LSDropedItem_Flying;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
