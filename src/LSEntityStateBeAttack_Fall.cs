/*
 * Drives a knock-down fall that can rebound off the ground once. OnStateBegin resets the rebound
 * count and picks a start clip from the sibling state the parent ran before. OnUpdate watches
 * vertical velocity each tick to switch clips and gravity at the apex and the low point. Each
 * DropOnGround message either throws the entity back up at a quarter of its speed or hands over to
 * the InAir sibling. m_iReboundCount, m_lastStateID and m_lastVel carry state between ticks, and
 * Overwrite copies them so a restored snapshot resumes mid-fall.
 */
using DeepCopy;
using GameData;
using libLockstep;
using System;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_Fall : LSEntityState_BaseBeAttack
    {
        /// <summary>
        /// 允许弹起的次数上限
        /// </summary>
        private const int MAX_REBOUND_COUNT = 2;

        /// <summary>
        /// 当前弹起次数
        /// </summary>
        private int m_iReboundCount;

        /// <summary>
        /// Sibling state the parent ran before this one. It is read once at begin to choose the
        /// first clip.
        /// </summary>
        private LSEntityStateType m_lastStateID;

        /// <summary>
        /// Velocity seen at the end of the previous OnUpdate, compared with the current one to
        /// detect a sign change of y.
        /// </summary>
        private LSVector m_lastVel;

        public LSEntityStateBeAttack_Fall() { }
        public LSEntityStateBeAttack_Fall(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        { }

        #region override

        protected override void OnStateInit()
        {
            base.OnStateInit();
            // Landing arrives as a message, and each landing goes to OnDropOnGround.
            RegisterMsg((int)EntityMessage.EntityCommand_DropOnGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (parameter == null || parameter.Length == 0)
            {
                // With no hit data the fall is skipped and the entity goes to the BeatEmpty
                // sibling.
                GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                return;
            }

            m_iReboundCount = 0;

            m_lastStateID = GetParent().GetLastChildStateID();

            if (m_lastStateID == LSEntityStateType.Behavior_InAir)
                Behavior.PlayAnim("shuaidao_02_03", 1000, false);
            else
                Behavior.PlayAnim("shuaidao_02_01", 1000, false);

            Parent.Audio.PlayHurtedVoc();
            // Starting from zero makes both sign checks in the first OnUpdate false, so no clip
            // switch fires on the entry tick.
            m_lastVel = LSVector.Zero;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // 因为上升or下降会根据速度有3种 这里是为了保证只会回调一次
            if (m_lastVel.y > 0 && Parent.Transform.Vel.y <= 0)
            {
                // Past the apex the entity switches to the falling gravity scale from the current
                // hit data, where 0 means the default gravity.
                Parent.Transform.SetGravity(BehaviorData.CurBeHitActing.beHitActingData.m_nGravityScaleDown == 0 ? LSDefine.GravityDef : BehaviorData.CurBeHitActing.beHitActingData.m_nGravityScaleDown);
                Behavior.PlayAnim("shuaidao_02_02", 1000, false);
            }
            if (m_lastVel.y < 0 && Parent.Transform.Vel.y >= 0)
                Behavior.PlayAnim("shuaidao_02_03", 1000, false);

            m_lastVel = Parent.Transform.Vel;
        }
        /// <summary>
        /// After shuaidao_02_01 the clip shuaidao_02_02 follows. The _02 and _03 clips end without
        /// action because OnUpdate switches them by velocity, and any other clip ending sends the
        /// entity to InAir.
        /// </summary>
        public override void OnAnimateEnd(string strName)
        {
            if (strName.Equals("shuaidao_02_01"))
            {
                Behavior.PlayAnim("shuaidao_02_02", 1000, false);
            }
            else if (strName.Equals("shuaidao_02_02"))
            {
                return;
            }
            else if (strName.Equals("shuaidao_02_03"))
            {
                return;
            }
            else
            {
                GotoBrotherState((int)EntityStateType.Behavior_InAir);
            }
        }
        #endregion

        #region 自定义

        public void OnDropOnGround()
        {
            // With MAX_REBOUND_COUNT 2, the first landing (count 1) rebounds and the second (count
            // 2) switches to InAir. Any later landing reaches neither branch.
            m_iReboundCount++;
            if (m_iReboundCount < MAX_REBOUND_COUNT)
            {
                LSVector tmpvec = Parent.Transform.Vel;

                // Example: a landing velocity of (800, -1200) becomes (200, -300) and then (200,
                // 300). The entity jumps up at a quarter of its impact speed and keeps a quarter
                // of its horizontal speed.
                tmpvec /= 4;
                tmpvec.y = -tmpvec.y;

                Parent.Transform.StartJump((int)tmpvec.y, 0);
                Parent.Transform.Vel = tmpvec;
            }
            else if (m_iReboundCount == MAX_REBOUND_COUNT)
            {
                GotoBrotherState((int)EntityStateType.Behavior_InAir);
            }
        }
        public override void Overwrite(LSState other)
        {
            // Returns at once when HasOverwrite reports this object as already handled, before any
            // field is copied.
            if (HasOverwrite(this))
                return;

            if (other as LSEntityStateBeAttack_Fall != null)
            {
                LSEntityStateBeAttack_Fall otherState = other as LSEntityStateBeAttack_Fall;
                m_iReboundCount = otherState.m_iReboundCount;
                m_lastStateID = otherState.m_lastStateID;
                m_lastVel = m_lastVel.Overwrite(otherState.m_lastVel);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
