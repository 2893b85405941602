/*
 * Holds a launcher dormant. On the first update after entry it hides the visual, and after
 * m_nLaunchWaitTime frames it activates the launcher and moves it to the state chosen by
 * m_emLaunchType. Activation may show a warning effect instead of enabling the visual, collision
 * and animations. It may also add the configured aura buff, with the launcher's buddy ID as the
 * trigger. The two flags and the frame counter make each step run once per entry, and Overwrite
 * copies them.
 */
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_Idle : LSEntityState
    {

        /// <summary>
        /// True from entry until activation; accActiveTime counts frames while it is set.
        /// </summary>
        private bool waitActive = false;
        private int accActiveTime = 0;


        /// <summary>
        /// Hiding is deferred to the first update instead of happening on entry.
        /// </summary>
        private bool waitHide = false;



        public LSMissileLauncherState_Idle() { }
        public LSMissileLauncherState_Idle(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            waitActive = true;
            accActiveTime = 0;

            waitHide = true;
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // 隐藏特效
            if(waitHide)
            {
                Parent.Visual.SetActive(false);

                waitHide = false;
            }


            // 等待激活
            if (waitActive)
            {
                accActiveTime++;

                // With a wait time of 0 or 1, activation happens on the very first update, right
                // after hiding.
                if (accActiveTime >= (Parent.GetComponent<LSBehavior>() as LSMissileLauncherBehavior).MissileLaunch.m_nLaunchWaitTime)
                {
                    DoIdleToActive();

                    waitActive = false;
                }
            }
        }


        private void DoIdleToActive()
        {
            var behavior = Parent.GetComponent<LSBehavior>() as LSMissileLauncherBehavior;

            var missileTplData = behavior.MissileLaunch;

            var missileParam = behavior.MissileParam;

            //激活机关 显示特效
            if (missileTplData.m_bActive)
            {
                // When a warning effect is configured, it is activated through the behavior, and
                // the visual, collision and animations are not switched on here.
                if (missileTplData.m_oWarningEffect != null)
                {
                    Parent.Behavior.ActiveWarningEffect(missileTplData.m_oWarningEffect);
                }
                else
                {
                    // m_bActive is true in this branch, so both calls turn things on.
                    Parent.Visual.SetActive(missileTplData.m_bActive);
                    Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, missileTplData.m_bActive);

                    Parent.Model.PlayAllAnim();
                }
   
            }

            //添加客外显buffid
            if (missileTplData.m_nAuraID != 0)
            {
                // The buff starts at the current world frame and records the missile-launch source
                // path and the launcher's BuddyID. Its damage and overlay fields are zeroed, and
                // it is added only if the parent has a buff system.
                SBuffAddContext buffContext = SBuffAddContext.New();
                buffContext.nBuffID = missileTplData.m_nAuraID;
                buffContext.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                buffContext.eTypeUse = eUseType.Buff;

                buffContext.addPath = new System.Collections.Generic.List<eSrcPath>();
                buffContext.addPath.Add(eSrcPath.eSrcPath_MissileLaunch);

                buffContext.triggerNetID = Parent.BuddyID;

                buffContext.nBufferDamage = 0;
                buffContext.nOrgAllDamage = 0;
                buffContext.defaultOverlayCount = 0;

                if (Parent.BuffSystem != null)
                    Parent.BuffSystem.AddBuff(buffContext);
            }


            // For a launch type not listed, the launcher stays in Idle with waitActive cleared, so
            // it remains hidden and inactive.
            switch (missileTplData.m_emLaunchType)
            {
                case eLauncherType.eLauncherType_Bounding:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_Bounding);

                        break;
                    }
                case eLauncherType.eLauncherType_PhysicalMove:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_PhysicalMove);
                        break;
                    }
                case eLauncherType.eLauncherType_Elastic:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_ElasticJump);
                        break;
                    }

                case eLauncherType.eLauncherType_LaunchSearchTargetMissile:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_SearchTargetAfterElasticJump);
                        break;
                    }
                case eLauncherType.eLauncherType_AutoAim:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_AutoAim);
                        break;
                    }
            }
        }

        public override void Overwrite(LSState other) 
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_Idle)
            {
                var source = other as LSMissileLauncherState_Idle;

                waitActive = source.waitActive;
                accActiveTime = source.accActiveTime;

                waitHide = source.waitHide;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }

    }
}
