/*
 * Falling phase of a dropped item. On entry it reads the drop template from the item's behaviour,
 * sets gravity and gives a starting velocity. Rotating items get an upward speed derived from the
 * rotation frames. Other items get a random speed. Every item except index 0 gets a random
 * sideways scatter. Each update spins the visual and, for fly-to items, checks the distance to the
 * local player. The DropItemGround message picks the next state from the template flags.
 */
using GameData;
using DeepCopy;
using GF = GameFramework;
namespace BattleLogic
{
    [Snapshot]
    public class LSDropedItem_Droping : LSEntityMainState
    {

        LSDropedItemBehavior m_Behavior;
        GameData.DropedTplData dropTplData;

        LVector3 rotateVec;
        int rotateFrame;
        bool isRotate = false;
        /// <summary>
        /// The field is an integer: LS_FRAME_RATE must be an integer type here, because the int
        /// fields of LSDropedItem_Flying use it without a cast. So this is integer division, giving
        /// 60 at 30 fps. Rotating items replace the value in OnStateBegin.
        /// </summary>
        float angelSpeed = 1800 / LSDefine.LS_FRAME_RATE;
        public LSDropedItem_Droping() : base()
        {
        }
        public LSDropedItem_Droping(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }
        protected override void OnStateInit()
        {
            // Registered once at init, so ground messages reach OnDropOnGround whenever this state
            // handles messages.
            RegisterMsg((int)GF.GameEntityMsgDef.DropItemGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            if (GetEntity() == null)
                return;

            // With template 0 the whole setup is skipped, and velocity, template and rotation stay
            // unset.
            if (Parent.TemplateID == 0)
            {
                return; 
            }

            AbstractVisual.LSTweenPosition tween = Parent.GetComponent<AbstractVisual.LSTweenPosition>();
            if (tween != null)
                tween.Enable = true;
            m_Behavior = Parent.Behavior as LSDropedItemBehavior;

            dropTplData = m_Behavior.m_dataDropedTpl;
            isRotate = dropTplData.bHasDropRotate;

            Parent.Transform.SetGravity(dropTplData.nGravity);

            LSVector dropVel = LSVector.Zero;

            rotateFrame = m_Behavior.m_dataDropedTpl.dropRotateFrame;

            // Gravity is read after SetGravity, so it reflects the template's nGravity.
            int gravity = Parent.Transform.GetPhysicsGravity(LSDefine.GravityDef);

            if (isRotate)
            {
                // The upward speed is the rotation frame count times gravity, halved. For example,
                // 20 frames with gravity 50 give 500, so a longer spin means a higher throw.
                dropVel.y = m_Behavior.m_dataDropedTpl.dropRotateFrame * gravity / 2;
                Parent.Transform.InAir = true;
                int dropIndex = m_Behavior.GetDropIndex();
                // For items other than index 0, each horizontal axis gets a magnitude from
                // Range(400, 500). The sign is flipped whenever Range(0, 1) does not return 1.
                if (dropIndex > 0)  // index为0的物品做偏移的舞台
                {
                    int xVal = Parent.EntityWorld.GameRandom.Range(400, 500, -1);
                    int zVal = Parent.EntityWorld.GameRandom.Range(400, 500, -1);

                    if (Parent.EntityWorld.GameRandom.Range(0, 1, -1) != 1)
                    {
                        zVal = -zVal;

                    }
                    dropVel.z = zVal;

                    if (Parent.EntityWorld.GameRandom.Range(0, 1, -1) != 1)
                    {
                        xVal = -xVal;

                    }
                    dropVel.x = xVal;

                }
                Parent.Transform.Vel = dropVel;
            }
            else
            {
                Parent.Transform.Vel = GetDropVel();
                Parent.Transform.InAir = true;
            }
            LSDropItemVisual dropItem = Parent.GetComponent<LSDropItemVisual>();
            dropItem.Reset();
            if (isRotate)
            {
                rotateVec = dropTplData.dropRotateVec;
                // Spin per frame is the number of full turns times 360, divided by the rotation
                // frames. For example, 2 turns over 24 frames give 30.
                angelSpeed = dropTplData.dropRotateCircleTimes * 360 / dropTplData.dropRotateFrame;
            }
        }
        LSVector GetDropVel()
        {
            LSVector dropVel = LSVector.Zero;
            // The vertical speed is drawn from downSpeedMin..downSpeedMax by GameRandom and
            // multiplied by 10. The sideways scatter below matches the rotating path.
            dropVel.y = Parent.EntityWorld.GameRandom.Range(dropTplData.downSpeedMin, dropTplData.downSpeedMax, -1) * 10;
            var dropIndex = m_Behavior.GetDropIndex();

            if (dropIndex > 0)  // index为0的物品做偏移的舞台
            {
                int xVal = Parent.EntityWorld.GameRandom.Range(400, 500, -1);
                int zVal = Parent.EntityWorld.GameRandom.Range(400, 500, -1);

                if (Parent.EntityWorld.GameRandom.Range(0, 1, -1) != 1)
                {
                    zVal = -zVal;

                }
                dropVel.z = zVal;

                if (Parent.EntityWorld.GameRandom.Range(0, 1, -1) != 1)
                {
                    xVal = -xVal;

                }
                dropVel.x = xVal;
            }
            return dropVel;
        }
        /// <summary>
        /// The visual spin is applied before the distance check. So on the frame the item switches
        /// to MoveToPlayer, it has still been rotated once.
        /// </summary>
        protected override void OnUpdate()
        {
            LSDropItemVisual dropItem = Parent.GetComponent<LSDropItemVisual>();
            dropItem.UpdateDropItemVisual(isRotate, rotateVec, angelSpeed);
            CheckMoveTarget();
            base.OnUpdate();
        }
        protected override void OnStateEnd()
        {
            Parent.Transform.InAir = false;
            Parent.Transform.StopPhysicalTranslate();
        }
        /// <summary>
        /// Checked in order: dissolve on landing, then bounce, then fly-to, else lie still. A
        /// fly-to item out of range stays in this state, and OnUpdate keeps checking it.
        /// </summary>
        private void OnDropOnGround()
        {

            LSDropItemVisual dropItem = Parent.GetComponent<LSDropItemVisual>();
            dropItem.DropGroundVisual(isRotate);
            if (dropTplData.toGroundDissolve)
            {
                GotoBrotherState((int)LSEntityStateDef.DropedItemDistroy);
            }
            else if (dropTplData.nUpspringCount > 0)
            {
                GotoBrotherState((int)LSEntityStateDef.DropedItemUpspring);
            }
            else if (dropTplData.flyToSelf)
            {
                CheckMoveTarget();
            }
            else
            {
                Parent.Transform.StopPhysicalTranslate();
                GotoBrotherState((int)LSEntityStateDef.DropedItemLying);
            }
        }

        private void CheckMoveTarget()
        {
            if (!dropTplData.flyToSelf)
                return;
            long dis = (Parent.Transform.Pos - Parent.EntityWorld.EntitySelf.Transform.Pos).magnitude;
            // flyDistance is scaled by 10000 into position units. A flyDistance of 3 switches the
            // item once it is closer than 30000.
            if (dis < dropTplData.flyDistance * 10000)
            {
                GotoBrotherState((int)LSEntityStateDef.DropedItemMoveToPlayer);
            }
        }

        /// <summary>
        /// The behaviour is copied into this state's own instance, created if missing, rather than
        /// sharing the other's reference. The template reference itself is shared.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSDropedItem_Droping)
            {
                LSDropedItem_Droping overValue = other as LSDropedItem_Droping;
                if (overValue.m_Behavior == null)
                {
                    m_Behavior = null;
                }
                else
                {
                    if (m_Behavior == null) m_Behavior = new LSDropedItemBehavior();
                    m_Behavior.Overwrite(overValue.m_Behavior);
                }
                dropTplData = overValue.dropTplData;
                isRotate = overValue.isRotate;
                rotateVec = rotateVec.Overwrite(overValue.rotateVec);
                angelSpeed = overValue.angelSpeed;
                rotateFrame = overValue.rotateFrame;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
