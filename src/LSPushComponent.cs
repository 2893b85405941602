/*
 * Makes an entity pushable within limits around its starting position. SetEvent reads the push
 * speed and trigger area from born-parameter events, and SetMoveLimit sets the allowed offset
 * range. AttachToWorld registers the trigger area with the ground pick manager. During a push,
 * OnMoveStart removes the blocking attribute and unregisters the area, Push sets the velocity, and
 * OnMoveEnd re-registers the area and then restores blocking. A second entity set with
 * SetCheckBrokenEntity can be given a velocity in step with the push.
 */
using DeepCopy;
using GameData;
using libLockstep;
using UnityEngine;

namespace BattleLogic
{
    [Snapshot]
    public partial class LSPushComponent : LSLogicComponent
    {

        //尽可能不要和技能配置牵扯过多 这个技能以后移动障碍物可能会用到
        /// <summary>
        /// 参数事件集合
        /// </summary>
        private BornParamEventCollection m_eventCollection;
        /// <summary>
        /// 推动下限
        /// </summary>
        private LSVector m_pushMoveLimitMin;

        /// <summary>
        /// 推动上限
        /// </summary>
        private LSVector m_pushMoveLimitMax;

        /// <summary>
        /// 触发的碰撞x
        /// </summary>
        private int m_triggerAreaX;
        /// <summary>
        /// 触发的碰撞z
        /// </summary>
        private int m_triggerAreaZ;

        /// <summary>
        /// 触发区域偏移值
        /// </summary>
        public LSVector m_triggerOffset = new LSVector();

        /// <summary>
        /// 推动速度
        /// </summary>
        public int speed = 150;

        /// <summary>
        /// Reference position for the limit checks, taken from the transform on Init and again when
        /// the component is taken from the pool.
        /// </summary>
        private LSVector m_originPos = new LSVector();

        /// <summary>
        /// 推动限制时 需要协同推动的目标体
        /// </summary>
        private LSEntity CheckMoveBroken=null;


        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            m_originPos = Parent.Transform.Pos;
        }



        /// <summary>
        /// 从池中拿出来的时候进行初始化
        /// </summary>
        public override void InitOnGetFromPool(object obj)
        {
            m_originPos = Parent.Transform.Pos;
        }
        /// <summary>
        /// 注销
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
        }



        public bool IsActive()
        {
            return true;
        }

        public override void PreloadPostInit()
        {
            base.PreloadPostInit();
        }

        public void SetEvent(BornParamEventCollection eventCollection)
        {
            m_eventCollection = eventCollection;

            if (eventCollection != null)
            {
                // Each event is optional. A missing speed event keeps the current speed, which
                // defaults to 150, and a missing trigger event keeps the current area and offset.
                BPE_SetPushSpeed speedEvent = m_eventCollection.GetEvent<BPE_SetPushSpeed>(eBornParamEvent.ePushSpeed);
                if (speedEvent != null)
                {
                    speed = speedEvent.speed;
                }

                BPE_SetPushTrigger triggerEvent = m_eventCollection.GetEvent<BPE_SetPushTrigger>(eBornParamEvent.ePushTriggerCollsion);
                if (triggerEvent != null)
                {
                    this.m_triggerOffset = triggerEvent.triggerOffset;
                    this.m_triggerAreaX = triggerEvent.triggerAreaX;
                    this.m_triggerAreaZ = triggerEvent.triggerAreaZ;
                }
            }
        }

        public void SetMoveLimit(LSVector min, LSVector max)
        {
            m_pushMoveLimitMin = min;
            m_pushMoveLimitMax = max;
        }

        /// <summary>
        /// The offset is origin minus current position, so moving toward +x gives a negative
        /// distance. For example, origin 1000 and current 1200 give -200, which is allowed only if
        /// min.x is at most -200. The result depends only on the current position.
        /// </summary>
        public bool CanMoveX(float x)
        {
            float distance = m_originPos.x - Parent.Transform.Pos.x;

            if (distance < m_pushMoveLimitMin.x || distance > m_pushMoveLimitMax.x)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check on the z axis, using the min and max limits for z.
        /// </summary>
        public bool CanMoveZ(float z)
        {
            float distance = m_originPos.z - Parent.Transform.Pos.z;

            if (distance < m_pushMoveLimitMin.z || distance > m_pushMoveLimitMax.z)
            {
                return false;
            }

            return true;
        }

        public void Push(LSEntity e, LSVector moveDir)
        {
            Move(moveDir);
        }

        public void OnMoveStart()
        {
            // Removes blocking before unregistering; OnMoveEnd reverses both steps in the opposite
            // order.
            Parent.Attribute.RemoveBlockAttr();

            DetachFromWorld();
        }

        private void Move(LSVector vecVel)
        {
            Parent.Transform.SetVelAndDir(vecVel,false);
        } 

        public void OnMoveEnd()
        {
            AttachToWorld();
            Parent.Attribute.MakeBlockAttr();
        }
        public override void AttachToWorld()
        {
            base.AttachToWorld();
            Matrix2x2 mtx = new Matrix2x2();
            // The trigger size is m_triggerAreaX by m_triggerAreaZ, shifted by m_triggerOffset.
            // Both stay 0 unless SetEvent supplied a trigger event.
            game.GroundPickManager.AddGroundEntity(Parent, (int)m_triggerAreaX, (int)m_triggerAreaZ , mtx , m_triggerOffset);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            game.GroundPickManager.RemoveGroundEntity(Parent, (int)m_triggerAreaX, (int)m_triggerAreaZ, m_triggerOffset);
        }

        internal bool IsMoveMaxX(long x)
        {
            // A max limit of 0 on an axis means no maximum for this check. Otherwise the result is
            // true once the offset passes the limit, for example max 300 and an offset of 301.
            if (m_pushMoveLimitMax.x == 0)
                return false;

            float distance = m_originPos.x - Parent.Transform.Pos.x;

            return distance> m_pushMoveLimitMax.x;
        }

        internal bool IsMoveMaxZ(long z)
        {
            if (m_pushMoveLimitMax.z == 0)
                return false;

            float distance = m_originPos.z - Parent.Transform.Pos.z;
            return distance > m_pushMoveLimitMax.z;
        }

        public void SetCheckBrokenEntityVel(LSVector vec)
        {
            if (CheckMoveBroken != null)
            {
                // Gives the linked entity the velocity only when one has been set.
                CheckMoveBroken.Transform.SetVelAndDir(vec, true);
            }
        }

        public void SetCheckBrokenEntity(LSEntity lsEntity)
        {
            CheckMoveBroken = lsEntity;
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSPushComponent)
            {
                var otherT = other as LSPushComponent;
                if (otherT.m_eventCollection == null) { this.m_eventCollection = null; } else { if (this.m_eventCollection == null)this.m_eventCollection = new GameData.BornParamEventCollection(); this.m_eventCollection.Overwrite(otherT.m_eventCollection);}
                this.m_pushMoveLimitMin = GameData.GameDataExtension.Overwrite(this.m_pushMoveLimitMin, otherT.m_pushMoveLimitMin);
                this.m_pushMoveLimitMax = GameData.GameDataExtension.Overwrite(this.m_pushMoveLimitMax, otherT.m_pushMoveLimitMax);
                this.m_triggerAreaX = otherT.m_triggerAreaX;
                this.m_triggerAreaZ = otherT.m_triggerAreaZ;
                this.m_triggerOffset = GameData.GameDataExtension.Overwrite(this.m_triggerOffset, otherT.m_triggerOffset);
                this.speed = otherT.speed;
                this.m_originPos = GameData.GameDataExtension.Overwrite(this.m_originPos, otherT.m_originPos);
                // The linked entity is copied through SnapshotHelper.Overwrite_LSEntity, while the
                // other fields are copied directly or through GameDataExtension.
                this.CheckMoveBroken = SnapshotHelper.Overwrite_LSEntity(this.CheckMoveBroken, otherT.CheckMoveBroken);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        partial void Overwrite_Custom(LSComponent other);
    }
}
