/*
 * Moves a launcher entity with the configured velocity and acceleration, optionally under gravity,
 * and picks its next state from configuration when it lands or hits something. On entry it plays
 * the start sound and effect, sets motion and may launch children at once; on exit it stops
 * physical movement. Ground collisions are routed through m_emDropRes to bounce, placement,
 * physics, auto-aim or destroy-to-aim states. Attack and hit notifications are routed through
 * m_emHitRes. The fly-time limit does not apply when either setting selects a destroy-to-aim flow.
 */
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{
 
    [Snapshot]
    public class LSMissileLauncherState_Flying : LSEntityState
    {

        /// <summary>
        /// Frames since entry, copied in Overwrite.
        /// </summary>
        private int accLiveTime = 0;

        public LSMissileLauncherState_Flying() { }
        public LSMissileLauncherState_Flying(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            // Attack success and hit success share one handler. A collision-success notification
            // is treated as touching the ground.
            RegisterMsg<LSHitContext>((int)LSEventID.eEntityEvent_OnAttackSucNotify, OnAttackSuc);
            RegisterMsg<LSHitContext>((int)LSEventID.eEntityEvent_OnHitSucNotify, OnAttackSuc);
            RegisterMsg((int)LSEventID.eEntityEvent_OnCheckCollisionSucNotify, OnPlayerOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            MissileTplData tplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);

            // A missing template is fatal, and the exception message carries the template ID.
            if (tplData == null) throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID);

            var launcherBehavior = (LSMissileLauncherBehavior)Parent.Behavior;

            Parent.Audio.PlayActionAudio(tplData.XplMissileData.m_strStartSoundID);

            AbstractVisual.LSEffectVisual.PlaySceneEffect(
                tplData.XplMissileData.m_strStartEffectID, Parent, Parent.Transform.Pos);

            accLiveTime = 0;

            Parent.Transform.Vel = launcherBehavior.MissileParam.ptVel;
            Parent.Transform.Acc = launcherBehavior.MissileParam.ptAcc;

            // Only airborne launches get InAir and gravity; otherwise the entity moves with Vel
            // and Acc alone.
            if (launcherBehavior.MissileLaunch.m_bIsInTheAir)
            {
                Parent.Transform.InAir = true;
                Parent.Transform.EnableGravity = true;
            }

            if (tplData.XplMissileData.m_bAutoLaunche == true)
            {
                (Parent.Behavior as LSMissileLauncherBehavior).LaunchChildMissiles();
            }
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            // Because motion stops on exit, the next state starts from rest unless it sets motion
            // itself.
            Parent.Transform.StopPhysicalTranslate();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            accLiveTime++;
            //当指定时间后爆炸时
            if (Parent != null && Parent.Behavior is LSMissileLauncherBehavior &&
                (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch != null &&
                (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_emHitRes != eHitResult.eHitResult_DestroyToAim &&
                (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_emDropRes != eDropResult.eDropResult_BounceAndDestroyToAim)
            {
                // The counter always advances, but the timeout is skipped for the DestroyToAim hit
                // result and the BounceAndDestroyToAim drop result. Under either setting, this
                // state ends only through the collision handlers. A missing behavior or launch
                // config also skips the timeout.
                if (accLiveTime >= ((Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_nFlyTime))
                {
                    Parent.Destroy();
                    accLiveTime = 0;
                }
            }
        }

        /// <summary>
        /// The hit-ground effect plays on every collision notification before the switch, including
        /// the Nothing case, so repeated contacts replay it.
        /// </summary>
        public void OnPlayerOnGround()
        {
            var missileLaunch = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch;

            MissileTplData tplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
            AbstractVisual.LSEffectVisual.PlaySceneEffect(tplData.XplMissileData.m_strHitGroundEffectID, Parent, Parent.Transform.Pos);

            // Drop results not listed cause no state change.
            switch (missileLaunch.m_emDropRes)
            {
                case eDropResult.eDropResult_BounceAndDestroyToAim:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_GroundBounce);
                        break;
                    }
                case eDropResult.eDropResult_Destroy:
                    {
                        Parent.Destroy();
                        break;
                    }
                case eDropResult.eDropResult_Placement:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_Laying);
                        break;
                    }
                case eDropResult.eDropResult_Nothing:
                    {

                        break;
                    }
                case eDropResult.eDropResult_NothingAndDestroyToAim:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_DestroyToAim);
                        break;
                    }
                case eDropResult.eDropResult_NothingAndPlayPhysics:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_PlayPhysics);
                        break;
                    }
                case eDropResult.eDropResult_NothingAndLaunchSearchTargetMissile:
                    {
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_AutoAim);
                        break;
                    }
            }
        }

        public void OnAttackSuc(LSHitContext context)
        {
            var launcherBehavior = (Parent.Behavior as LSMissileLauncherBehavior);

            var missileLaunch = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch;

            switch (missileLaunch.m_emHitRes)
            {

                case eHitResult.eHitResult_Destroy:
                    {
                        Parent.Destroy();
                        break;
                    }
                case eHitResult.eHitResult_Idle:
                    {

                        // Idle here moves to the Laying state, whereas in the Bounding state Idle
                        // moves to the Idle state.
                        GotoBrotherState((int)LSMissileStateID.eLSMissileLauncherState_Laying);

                        break;
                    }
                case eHitResult.eHitResult_Bounce:
                    {
                        // Bounce mirrors the horizontal speed: (5,2,0) becomes (-5,2,0).
                        LSVector vel = Parent.Transform.Vel;
                        vel.x *= -1;
                        Parent.Transform.Vel = vel;

                        break;
                    }
                case eHitResult.eHitResult_Nothing:
                    {
                        break;
                    }
            }

        }

        public override void Overwrite_Custom(LSState other)
        {
            base.Overwrite_Custom(other);

            // Logs an error with the template ID, kind and buddy ID when the parent has the
            // missile kind or carries an LSMissileBehavior.
            if (Parent.Kind == (int)LSEntityKind.missile || (Parent.Behavior as LSMissileBehavior) != null)
            {
                LSLog.LogErrorFormat("Parent.Kind == (int)LSEntityKind.missile  TemplateID:{0} kind:{1} buddyID:{2}", Parent.TemplateID, Parent.Kind, Parent.BuddyID);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_Flying)
            {
                var source = other as LSMissileLauncherState_Flying;

                // Only the counter is copied; motion lives on the parent's transform.
                accLiveTime = source.accLiveTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
