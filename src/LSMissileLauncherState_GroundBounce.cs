/*
 * Runs a bounce sequence from the launch config's bounce list. The entity lies on the ground for
 * the current entry's lay time, then may launch children and is thrown with that entry's velocity
 * under gravity. Each ground collision starts the next wait. OnStateBegin starts the first wait at
 * once, OnUpdate counts lay frames, and BounceUp advances the index or destroys the entity when no
 * further bounce is allowed. Overwrite carries all counters, the status and a copy of the bounce
 * list.
 */
using libLockstep;
using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_GroundBounce : LSEntityState
    {

        private enum Status
        {
            /// <summary>
            /// None is the value before the first wait and after the final entry destroys the
            /// entity.
            /// </summary>
            None,                   
            OnGroundWaitBounce,     // 在地表触发弹起
            InBounceUp,             // 正在弹起
        }

        /// <summary>
        /// Bounce entries indexed by curBounceCount; each gives a lay time, a velocity and whether
        /// to launch children.
        /// </summary>
        private List<XplMissileLaunch.StructMissileLaunch.MissileParamData.Bounce.ele> lstBounceData;

        private int maxBounceCount = 0;

        private int curBounceCount = 0;


        private int curLayMaxTime = 0;
        private int accLayTime = 0;


        private Status status = Status.None;

        public LSMissileLauncherState_GroundBounce() { }
        public LSMissileLauncherState_GroundBounce(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            RegisterMsg((int)LSEventID.eEntityEvent_OnCheckCollisionSucNotify, OnGroundWaitBounce);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            XplMissileLaunch.StructMissileLaunch.MissileParamData launch = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch;

            lstBounceData = launch.m_oBounce.m_oeles;

            // A missing bounce list is fatal, and the exception message carries the template ID.
            if (lstBounceData == null)
            {
                throw new System.Exception("MissileLauncher no BounceData id:" + Parent.TemplateID);
            }

            maxBounceCount = lstBounceData.Count;
            curBounceCount = 0;


            // Entering the state counts as the first landing, so the first lay wait starts
            // immediately.
            OnGroundWaitBounce();
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (status == Status.OnGroundWaitBounce)
            {
                accLayTime++;

                if (accLayTime >= curLayMaxTime)
                {
                    BounceUp();
                }
            }
        }

        /// <summary>
        /// Called on entry and by every ground-collision notification. It stops motion and loads
        /// the lay time of the entry at curBounceCount. A collision while already waiting restarts
        /// the count.
        /// </summary>
        public void OnGroundWaitBounce()
        {
            accLayTime = 0;

            Parent.Transform.StopPhysicalTranslate();


            status = Status.OnGroundWaitBounce;
            curLayMaxTime = lstBounceData[curBounceCount].m_nLayTime;
        }

        private void BounceUp()
        {
            // Children launch according to the entry flag even on the last entry, before the
            // entity is destroyed.
            if(lstBounceData[curBounceCount].m_bLaunchMissile)
            {
                (Parent.Behavior as LSMissileLauncherBehavior).LaunchChildMissiles();
            }

            if (CanBounce())
            {

                // x is negated when facing right, so entry velocity (6,10,0) facing right gives
                // (-6,10,0).
                LSVector missileBounceVel = new LSVector(lstBounceData[curBounceCount].m_oVel.m_nX,
                                                     lstBounceData[curBounceCount].m_oVel.m_nY, lstBounceData[curBounceCount].m_oVel.m_nZ);
                if (Parent.Transform.FaceRight)
                    missileBounceVel.x *= -1;

                Parent.Transform.Vel = missileBounceVel;

                Parent.Transform.InAir = true;
                Parent.Transform.EnableGravity = true;

                // The index advances only after a bounce, so the next landing reads the next
                // entry's lay time.
                curBounceCount++;

                status = Status.InBounceUp;
            }
            else
            {
                status = Status.None;
                Parent.Destroy();
            }
        }

        /// <summary>
        /// The entity never bounces from the last entry. With 3 entries, bounces happen at indices
        /// 0 and 1; at index 2 the entity is destroyed after that entry's lay time.
        /// </summary>
        private bool CanBounce()
        {
            return curBounceCount < (maxBounceCount - 1);
        }


        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_GroundBounce)
            {
                var source = other as LSMissileLauncherState_GroundBounce;

                if (source.lstBounceData == null)
                {
                    lstBounceData = null;
                }
                else
                {
                    // An existing list is reused and its contents are overwritten in place from
                    // the source.
                    if (lstBounceData == null)
                        lstBounceData = new List<XplMissileLaunch.StructMissileLaunch.MissileParamData.Bounce.ele>();

                    lstBounceData.Overwrite(source.lstBounceData);
                }

                maxBounceCount = source.maxBounceCount;
                curBounceCount = source.curBounceCount;

                curLayMaxTime = source.curLayMaxTime;
                accLayTime = source.accLayTime;

                status = source.status;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
