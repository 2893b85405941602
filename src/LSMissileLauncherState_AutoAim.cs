/*
 * Steers a launcher entity toward a target each frame; when its aim time runs out or an
 * aim-success event arrives, it fires its child missiles and destroys itself. OnUpdate reads the
 * launcher behavior's auto-aim vector and trace target. With a target it calls TraceAim; without
 * one it follows the configured no-target policy: destroy, move in a horizontal line, idle, or
 * search for a target. TraceAim either hands off to a replacement missile from a hit-launch entry
 * or moves the launcher a step toward the target. Overwrite copies the frame counter and the
 * finished flag, so a restored snapshot resumes mid-aim.
 */
using libLockstep;
using GameData;
using DeepCopy;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_AutoAim : LSEntityState
    {
        /// <summary>
        /// Frames spent in this state since OnStateBegin, compared with m_nFlyTime to end the aim.
        /// </summary>
        private int accLiveTime = 0;

        /// <summary>
        /// Set once FinishedAim has launched the children and destroyed the parent, so a timeout
        /// and an aim-success event in the same run cannot launch twice. OnStateBegin does not
        /// reset it.
        /// </summary>
        private bool aimFinished = false;

        /// <summary>
        /// Rotation speed cap passed to AjustRotation, scaled by Config.FRAME_RATE; with a frame
        /// rate of 30 it is 1500.
        /// </summary>
        private readonly int MAX_LOOCROTATION_SPEED = 50 * Config.FRAME_RATE;

        public LSMissileLauncherState_AutoAim(){}
        public LSMissileLauncherState_AutoAim(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            // The aim-success event ends the aim early through FinishedAim, whatever the frame
            // counter says.
            RegisterMsg((int)LSEventID.eEntityEvent_AutoAimSucNotify, OnAutoAimSuc);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            var missileTplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);

            // On entry the template's hit-ground effect plays at the launcher position, followed
            // by the start sound.
            AbstractVisual.LSEffectVisual.PlaySceneEffect(
                missileTplData.XplMissileData.m_strHitGroundEffectID, Parent, Parent.Transform.Pos);

            Parent.Audio.PlayActionAudio(missileTplData.XplMissileData.m_strStartSoundID);

            // Resetting the counter gives each entry the full m_nFlyTime.
            accLiveTime = 0;

            Parent.Transform.InAir = false;
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The configured auto-aim vector is rebuilt every frame. It is passed to TraceAim, or
            // used directly as the velocity in the linear no-target case.
            XplMissileLaunch.StructMissileLaunch.MissileParamData.AutoAimVel vel = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_oAutoAimVel;
            LSVector autoAimVel = new LSVector(vel.m_nX, vel.m_nY, vel.m_nZ);

            // A preassigned trace target takes precedence. Only this path passes the trigger skill
            // ID; the searched-target path uses the default of 0.
            var TraceTarget = (Parent.Behavior as LSMissileLauncherBehavior).MissileParam.traceTarget;
            if (TraceTarget != null)
            {
                int triggerSkillID = (Parent.Behavior as LSMissileLauncherBehavior).TriggerSkillID;
                TraceAim(TraceTarget, autoAimVel, triggerSkillID);
            }
            else
            {
                var missileLaunch = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch;

                switch (missileLaunch.m_emNoTargetHandleType)
                {
                    case eNoTargetHandleType.eNoTarget_Destroy:
                        {
                            Parent.Destroy();
                            break;
                        }
                    case eNoTargetHandleType.eNoTarget_Linear:
                        {

                            // Only the x component survives, negated when facing right; for
                            // example (8, 3, 2) facing right becomes (-8, 0, 0).
                            autoAimVel.y = 0;
                            autoAimVel.z = 0;
                            if (Parent.Transform.FaceRight)
                                autoAimVel *= -1;

                            Parent.Transform.Vel = autoAimVel;
                            break;
                        }
                    case eNoTargetHandleType.eNoTarget_Idle:
                        {
                            break;
                        }
                    case eNoTargetHandleType.eNoTarget_SearchTarget:
                        {
                            // The seek helper is called with 1 as its last argument. If it reports
                            // success, the first list entry is aimed at. The found target is not
                            // stored, so the search runs again every frame.
                            List<LSEntity> lstTargetEntity = new List<LSEntity>();

                            if (Parent.EntityWorld.EntitySeekHelper.TraceEntity(
                                Parent,
                                lstTargetEntity,
                                missileLaunch.m_emTraceType,
                                missileLaunch.m_emTraceLockType,
                                missileLaunch.m_nLockArea,
                                1))
                            {
                                var tempTarget = lstTargetEntity[0];

                                TraceAim(tempTarget, autoAimVel);
                            }

                            break;
                        }
                    // Any policy value not listed destroys the launcher, the same as the destroy
                    // case.
                    default:
                        {
                            Parent.Destroy();
                            break;
                        }
                }
            }

            // The counter advances on every path. When it reaches m_nFlyTime (for example frame 60
            // when m_nFlyTime is 60), the aim finishes however far away the target is.
            accLiveTime++;
            if (accLiveTime >= (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_nFlyTime)
            {
                FinishedAim();
                accLiveTime = 0;
            }
        }


        /// <summary>
        /// A null or dead target leaves the launcher where it is for this frame. If the launch
        /// config has a hit-launch entry with m_nID 2 and a nonzero template, the launcher fires
        /// from that template toward the target and destroys itself. Otherwise it steps toward the
        /// target.
        /// </summary>
        private void TraceAim(LSEntity traceTarget, LSVector aimVel, int triggerskillID = 0)
        {
            if (traceTarget == null || !traceTarget.Attribute.IsAlive)
                return;

            var missileLaunch = (Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch;

            XplMissileLaunch.StructMissileLaunch.MissileParamData.EventMissileHitLaunch eventMissileLaunch = null;
            if (missileLaunch.m_oEventMissileHitLaunchs != null)
            {
                // Only the first entry whose ID matches is used.
                foreach (var temp in missileLaunch.m_oEventMissileHitLaunchs)
                {
                    if (temp.m_nID == 2)
                    {
                        eventMissileLaunch = temp;
                        break;
                    }
                }
            }

            if (eventMissileLaunch != null)
            {
                if (eventMissileLaunch.m_nmissileTplId != 0)
                {
                    EntityTempData temp = DataLayer.Instance.entityTempData;
                    MissileTplData tplData = temp.GetMissileTplData(eventMissileLaunch.m_nmissileTplId);

                    LSVector launchPos = Parent.Transform.Pos;

                    // The first param entry whose type string is "param" is launched from the
                    // current position. If none matches, nothing is launched, but the launcher is
                    // still destroyed.
                    foreach (var missileParam in tplData.XplMissileData.m_oMissileParamDatas)
                    {
                        if (missileParam.m_strMissileParamType == "param")
                        {
                            Parent.Owner.MissileLauncher.LaunchMissileByParam(missileParam, launchPos, Parent, null, traceTarget, triggerskillID);

                            break;
                        }
                    }
                    Parent.Destroy();
                    return;
                }
            }
            // The position is set directly from Lerp_Custom between the current position and the
            // target's, with aimVel as the third argument; Vel is not used on this path.
            Parent.Transform.SetPos(LSMathUtil.Lerp_Custom(Parent.Transform.Pos, traceTarget.Transform.Pos, aimVel));

            // The visual turns to face the target only when m_nAutoAim equals 2 and the visual,
            // its main transform and the target's avatar all exist.
            if ((Parent.Behavior as LSMissileLauncherBehavior).MissileLaunch.m_nAutoAim == 2)
            {
                if (Parent.Visual != null && Parent.Visual.MainTrans != null && traceTarget.Avatar != null)
                { 
                    Parent.Visual.AjustRotation(traceTarget, MAX_LOOCROTATION_SPEED);
                }
            }

        }

        public void OnAutoAimSuc()
        {
            FinishedAim();
        }

        /// <summary>
        /// Shared ending for the timeout and the aim-success event. It launches the children and
        /// destroys the parent, and the flag makes any later call do nothing.
        /// </summary>
        public void FinishedAim()
        {
            if (!aimFinished)
            {
                (Parent.Behavior as LSMissileLauncherBehavior).LaunchChildMissiles();
                Parent.Destroy();
                aimFinished = true;
            }
        }

        public override void Overwrite(LSState other)
        {
            // Returns early when LSBase.HasOverwrite reports this instance. Fields are copied only
            // from the same state type, then the base and custom overwrites run.
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSMissileLauncherState_AutoAim)
            {
                var source = other as LSMissileLauncherState_AutoAim;

                accLiveTime = source.accLiveTime;
                aimFinished = source.aimFinished;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
