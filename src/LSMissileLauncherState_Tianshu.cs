/*
 * Runs a launcher that releases its child missiles one at a time as the player presses keys, and
 * destroys itself once the fly duration elapses. OnStateBegin resets the counters, reads the child
 * count, calls ActiveFlyDuration and loads the parameters for child 0, then checks once in case
 * that child needs no presses. Each key press raises the press count and calls CheckClickEvent,
 * which destroys the previously launched child and launches the next one once enough presses have
 * accumulated. Overwrite copies the counters and references for rollback.
 */
using UnityEngine;

using GameData;
using AbstractVisual;
using BattleLogic;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_Tianshu : LSEntityState
    {
        /// <summary>
        /// Frames counted by OnUpdate; the launcher is destroyed once m_nCurTime - m_nLastTime
        /// exceeds GetFlyDuration().
        /// </summary>
        private int m_nCurTime = 0;
        private int m_nLastTime = 0;
        /// <summary>
        /// Presses counted toward the current child's m_nNextNeedNum; reset to 0 after each launch.
        /// </summary>
        private int m_nClickTake = 0;
        /// <summary>
        /// Index of the next child to launch; it also selects the DurParam returned by
        /// GetDuraParam.
        /// </summary>
        private int m_nCurDisMissileNum = 0;
        private int m_nMaxChildMissCount;
        private GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.DurParam m_param;

        private LSMissileLauncherBehavior m_cMissileBehavior;
        /// <summary>
        /// Most recently launched child. It is destroyed when the next child launches and when this
        /// state is destroyed, so this state keeps at most one child at a time.
        /// </summary>
        private LSEntity m_curMissile;

        #region 方法

        public LSMissileLauncherState_Tianshu() : base() { }
        public LSMissileLauncherState_Tianshu(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();    
        }

        protected override void OnStateDestroy()
        {
            base.OnStateDestroy();
            // Destroying the state also removes the child it is holding.
            DestoryMissile();
        }

        // 生效
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_nCurDisMissileNum = 0;
            m_nClickTake = 0;
            // Behavior must be an LSMissileLauncherBehavior; otherwise the next line throws on
            // null.
            m_cMissileBehavior = Behavior as LSMissileLauncherBehavior;
            m_nMaxChildMissCount = m_cMissileBehavior.GetChildMissileCount();
            m_cMissileBehavior.ActiveFlyDuration();
            m_param = m_cMissileBehavior.GetDuraParam(m_nCurDisMissileNum);
            // Checked once at begin, so a child whose m_nNextNeedNum is 0 launches without any
            // press.
            CheckClickEvent();
        }

        // 结束
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        // 刷新
        protected override void OnUpdate()
        {
            base.OnUpdate();
            ++m_nCurTime;
            // Example: if GetFlyDuration() returns 60 and m_nLastTime is 0, the launcher is
            // destroyed on the 61st update.
            if (m_nCurTime - m_nLastTime > m_cMissileBehavior.GetFlyDuration())
            {
                Parent.Destroy();
            }
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            base.OnKeyDown(input);
            LauncherOnKeyDown();
        }

        public void LauncherOnKeyDown()
        {
            ++m_nClickTake;
            CheckClickEvent();
        }

        //检测事件
        private void CheckClickEvent()
        {
            // A null parameter set ends the sequence, and further presses launch nothing.
            if (m_param == null)
                return;

            if (m_nCurDisMissileNum >= m_nMaxChildMissCount)
                return;

            // A negative m_nNextNeedNum means presses never launch that child or any after it.
            // Example: with m_nNextNeedNum 3, the third press launches child m_nCurDisMissileNum
            // and loads the parameters for the next index.
            if (m_param.m_nNextNeedNum >= 0)
            {
                if (m_nClickTake >= m_param.m_nNextNeedNum)
                {
                    DestoryMissile();

                    // 释放子弹
                    m_curMissile = m_cMissileBehavior.LaunchChildMissiles(m_nCurDisMissileNum);

                    // 取下一个释放子弹数据
                    m_param = m_cMissileBehavior.GetDuraParam(++m_nCurDisMissileNum);
                    m_nClickTake = 0;
                }
            }
        }

        private void DestoryMissile()
        {
            if(m_curMissile != null)
            {
                m_curMissile.Destroy();
                m_curMissile = null;
            }
        }

        /// <summary>
        /// The behavior is written into this state's own object, m_param is shared by reference,
        /// and m_curMissile is restored through SnapshotHelper.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSMissileLauncherState_Tianshu)
            {
                LSMissileLauncherState_Tianshu o = other as LSMissileLauncherState_Tianshu;
                this.m_nCurTime = o.m_nCurTime;
                this.m_nLastTime = o.m_nLastTime;
                this.m_nClickTake = o.m_nClickTake;
                this.m_nCurDisMissileNum = o.m_nCurDisMissileNum;
                this.m_nMaxChildMissCount = o.m_nMaxChildMissCount;
                this.m_param = o.m_param;
                if (o.m_cMissileBehavior == null)
                {
                    this.m_cMissileBehavior = null;
                }
                else
                {
                    if (this.m_cMissileBehavior == null)
                        this.m_cMissileBehavior = new LSMissileLauncherBehavior();
                    this.m_cMissileBehavior.Overwrite(o.m_cMissileBehavior);
                }

                // RollBacking m_curMissile
                this.m_curMissile = BattleLogic.SnapshotHelper.Overwrite_LSEntity(this.m_curMissile, o.m_curMissile);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
