/*
 * Drives a missile each frame according to its launch config. Each update sets ally and enemy
 * child nodes by camp, steers toward the behavior's trace target or applies the configured
 * no-target handling, and then runs a mode-dependent timeline. In stretch mode (StretchEffect with
 * a particle path), OnStateBegin sets up sound, effect, animation and the stretch particle, and
 * OnUpdate runs a frame-timed sequence of stage 1 flight, a hold with a binding effect, and stage
 * 3 flight, scaling the particle by distance from the launch point. Otherwise the missile ends
 * after m_nFlyTime frames. Hit messages apply the configured hit result outside stretch mode.
 */
using System.Collections.Generic;
using UnityEngine;

using GameData;
using AbstractVisual;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileState_AutoAim : LSEntityState
    {
        /// <summary>
        /// Launch config cached at OnStateBegin and read by OnStateEnd, OnAttackSuc and the stretch
        /// timeline; the steering in OnUpdate rereads MissileLaunch from the behavior every frame.
        /// </summary>
        public GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData mMissileParamData;
        #region 变量

        //当前积累生存时间
        private int accLiveTime = 0;
        //是否被选择了状态
        bool bTraceTargetInvalid;
        //是否到了目标的范围之内
        private bool isEnterTarget = false;
        //旋转速度
        private readonly int MAX_LOOCROTATION_SPEED = 50 * Config.FRAME_RATE;
        //是否已完成了转向
        private bool FinishRotate = false;
        /// <summary>
        /// --2D游戏中此为injury的父Behavior---3D游戏中 ParentMissileInjuryBehavior就是父Behavior
        /// </summary>
        private LSMissileLauncherBehavior parentLaucherBehavior = null;
        /// <summary>
        /// ---2D游戏中此为injury的父Entity-----3D游戏中 ParentMissileInjuryEntity就是父Entity
        /// </summary>
        private LSEntity playerEntity = null;
        /// <summary>
        /// Missile position when stretch setup ran; the particle scale is measured as the x
        /// distance from this point.
        /// </summary>
        private LSVector launchStartPos = LSVector.Zero;

        #endregion

        #region 方法

        public LSMissileState_AutoAim() : base() { }
        public LSMissileState_AutoAim(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            // Both hit messages route to OnAttackSuc; message 68 carries SendEventToMissile events
            // to OnReceiveEvent.
            RegisterMsg<LSHitContext>(144, OnAttackSuc);
            RegisterMsg<LSHitContext>(145, OnAttackSuc);
            RegisterMsg<GameData.XplActTemplate.StructActTemplate.FrameData.Event.SendEventToMissile>(68, OnReceiveEvent);
        }

        // 生效
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            isEnterTarget = false;
            accLiveTime = 0;
            FinishRotate = false;
            Parent.Transform.InAir = false;
            // Behavior must be an LSMissileBehavior, or this line throws on null.
            mMissileParamData = (Parent.Behavior as LSMissileBehavior).MissileLaunch;
            // Stretch setup runs only for StretchEffect with a non-empty particle path; every
            // other missile gets only the resets above.
            if (mMissileParamData != null && mMissileParamData.m_nAutoAim == (int)eAutoAim.StretchEffect)
            {
                if(mMissileParamData.m_oStretch != null && !string.IsNullOrEmpty(mMissileParamData.m_oStretch.m_strparticlePath))
                {
                    if (Parent.Owner != null)
                    {
                        // --挂载的节点
                        if (Parent.Owner.Kind == (int)LSEntityKind.LauncherEntity)
                        {
                            parentLaucherBehavior = (LSMissileLauncherBehavior)Parent.Owner.Behavior;
                            playerEntity = Parent.Owner.Owner;
                        }
                        else
                        {
                            //--非挂载在节点上
                            playerEntity = Parent.Owner;
                        }
                    }
                    //--导弹类表
                    MissileTplData missileData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
                    // A missing template throws, aborting the state begin.
                    if (missileData == null)
                    {
                        throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID);
                    }
                    LSMissileBehavior missilebehave = Parent.Behavior as LSMissileBehavior;
                    //--创建导弹
                    Parent.Audio.PlayActionAudio(missileData.XplMissileData.m_strFlyingSoundID, true);
                    LSEffectVisual.PlaySceneEffect(missileData.XplMissileData.m_strFlyingEffectID, Parent, Parent.Transform.Pos, isFollow: true);
                    if (!string.IsNullOrEmpty(missileData.XplMissileData.m_strAnimationID))
                        Parent.Behavior.PlayAnim(missileData.XplMissileData.m_strAnimationID, 1000, false);
                    accLiveTime = 0;
                    Parent.Visual.SetStretchParticlePath(missilebehave.MissileLaunch.m_oStretch.m_strparticlePath);
                    // Recorded last, so the distance used for particle scaling starts from the
                    // position at setup.
                    launchStartPos = Parent.Transform.Pos;

                }
            }
        }

        // 结束
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Mirrors the begin condition, so teardown only runs for missiles that did the stretch
            // setup: it sends message 54, stops motion, and disables and drops the binding effect.
            if (mMissileParamData != null && mMissileParamData.m_nAutoAim == (int)eAutoAim.StretchEffect)
            {
                if (mMissileParamData.m_oStretch != null && !string.IsNullOrEmpty(mMissileParamData.m_oStretch.m_strparticlePath))
                {
                    (Parent as IMsgPipe).ProcessMsg(54);
                    Parent.Transform.StopPhysicalTranslate();
                    if (strethEffect != null)
                    {
                        strethEffect.SetEnable(false);
                        strethEffect = null;
                    }
                }
            }
        }

        /// <summary>
        /// Binding effect shown during the hold. It is created at the end of stage 1 only when
        /// TargetList is non-empty, and it is disabled on destroy or at state end.
        /// </summary>
        LSEffect strethEffect;
        // 刷新
        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            // Reset every frame; it becomes true only when the trace target is null or dead in
            // this frame.
            bTraceTargetInvalid = false;
            GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData missileLaunch = (Parent.Behavior as LSMissileBehavior).MissileLaunch;

            //--处理一下 节点选择
            int screenRight = 0;
            // screenRight holds the local entity's camp, or 0 when there is none. Ally nodes show
            // when the missile shares that camp; enemy nodes show otherwise.
            if (Parent.EntityWorld.EntitySelf != null)
            {
                screenRight = Parent.EntityWorld.EntitySelf.Camp;
            }

            string strActiveAllyNodePath = missileLaunch.m_strLaunchActiveAllyNodePath;
            string strActiveEnemyNodePath = missileLaunch.m_strLaunchActiveEnemyNodePath;
            if (!string.IsNullOrEmpty(strActiveAllyNodePath) && Parent.Visual != null)
                Parent.Visual.SetChildNodeActive((Parent.Camp == screenRight) ? true : false, strActiveAllyNodePath);

            if (!string.IsNullOrEmpty(strActiveEnemyNodePath) && Parent.Visual != null)
                Parent.Visual.SetChildNodeActive((Parent.Camp == screenRight) ? false : true, strActiveEnemyNodePath);

            //////////// 处理运动、追踪
            LSVector aimVel = LSVector.Zero;
            // The configured aim velocity is also the step length TraceAim uses each frame;
            // without config it stays zero.
            if (missileLaunch.m_oAutoAimVel != null)
            {
                aimVel = new LSVector(missileLaunch.m_oAutoAimVel.m_nX, missileLaunch.m_oAutoAimVel.m_nY, missileLaunch.m_oAutoAimVel.m_nZ);
            }

            LSEntity traceTarget = (Parent.Behavior as LSMissileBehavior).MissileParam.traceTarget;
            if (traceTarget == null || !traceTarget.Attribute.IsAlive)
            {//当前目标失效            
                bTraceTargetInvalid = true;
            }
            if (!bTraceTargetInvalid)
            {
                TraceAim(traceTarget, aimVel, missileLaunch);
            }
            else
            {//目标无效的异常处理
                // Example for Normal: a config velocity of (300, 50, 20) becomes (300, 0, 0), and
                // is negated to (-300, 0, 0) when the missile faces right.
                switch (missileLaunch.m_emNoTargetHandleType)
                {
                    case eNoTargetHandleType.Destory:
                        Parent.Destroy();
                        break;
                    case eNoTargetHandleType.Normal:
                        //x，y速度都设成0
                        aimVel.y = 0;
                        aimVel.z = 0;
                        if (Parent.Transform.FaceRight) aimVel *= -1;
                        Parent.Transform.Vel = aimVel;
                        break;
                    case eNoTargetHandleType.Pass:
                        break;
                    // A new target is searched for each frame while the old one is invalid. The
                    // found target steers this frame only and is not stored back into
                    // MissileParam.
                    case eNoTargetHandleType.Trace_LockArea:
                        List<BattleLogic.LSEntity> lstLS = new List<LSEntity>();
                        if (Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, lstLS,missileLaunch.m_emTraceType, missileLaunch.m_emTraceLockType, missileLaunch.m_nLockArea))
                        {
                            traceTarget = lstLS[0];
                            TraceAim(traceTarget, aimVel, missileLaunch);
                        }
                        break;
                    // Handling types that are not listed destroy the missile.
                    default:
                        Parent.Destroy();
                        break;
                }

            }
            //缠绕导弹运动逻辑
            accLiveTime++;
            // The counter is advanced before these branches, so frame 1 is the first update after
            // begin.
            if (mMissileParamData != null && mMissileParamData.m_nAutoAim == (int)eAutoAim.StretchEffect)
            {
                if (mMissileParamData.m_oStretch != null && !string.IsNullOrEmpty(mMissileParamData.m_oStretch.m_strparticlePath))
                {
                    // Stretch timeline keyed on exact frame counts from config, which are absolute
                    // frame counts rather than durations. Example: with stage times 10, 40 and 60,
                    // stage 1 velocity starts on frame 1, the hold begins on frame 10, stage 3
                    // starts on frame 40, and the missile is destroyed on frame 60. If two times
                    // are equal, only the earlier branch runs on that frame.
                    if (accLiveTime == 1)
                    {
                        StartStage1(mMissileParamData.m_oStretch.m_oStage1);
                    }
                    else if (accLiveTime == mMissileParamData.m_oStretch.m_oStage1.m_nflyTime)
                    {
                        // With targets, message 69 goes to the player's main state and the binding
                        // effect starts. With none, accLiveTime jumps to one before stage 2's
                        // time, so the next update starts stage 3 at once.
                        if (Parent.BehaviorData.TargetList.Count > 0)
                        {
                            if (playerEntity != null)
                                playerEntity.Behavior.StateMain.ProcessMsg(69);
                            strethEffect = LSEffectVisual.PlaySceneEffect(mMissileParamData.m_oStretch.m_strBundingEffectID, Parent, Parent.Transform.Pos, isFollow : true);
                            strethEffect.SetEnable(true);
                        }
                        else
                        {
                            accLiveTime = mMissileParamData.m_oStretch.m_oStage2.m_nflyTime - 1;
                        }
                        // Velocity is zeroed in both cases; stage 3 sets the next one.
                        Parent.Transform.Vel = LSVector.Zero;
                    }
                    else if (accLiveTime == mMissileParamData.m_oStretch.m_oStage2.m_nflyTime)
                    {
                        StartStage3(mMissileParamData.m_oStretch.m_oStage3);
                    }
                    else if (accLiveTime == mMissileParamData.m_oStretch.m_oStage3.m_nflyTime)
                    {
                        MissileDestory();
                    }

                    // The binding effect is moved to the missile every frame.
                    if(strethEffect != null)
                    {
                        ((EffectPlayer)strethEffect).SetPos(LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos));
                    }
                    // Signed x distance from the launch point plus the param's offset x, cast to
                    // int for the particle scale. Example: launch x 1000, current x 400 and offset
                    // 0 give 600.
                    long distenceX = launchStartPos.x - Parent.Transform.Pos.x + (Parent.Behavior as LSMissileBehavior).MissileParam.offset.x;
                    Parent.Visual.SetParticleScale((int)distenceX);
                    

                    // From stage 2's time on, the missile is destroyed once distenceX * side is
                    // negative; for a right-facing missile, that happens when its x exceeds launch
                    // x plus the offset.
                    if (accLiveTime >= mMissileParamData.m_oStretch.m_oStage2.m_nflyTime)
                    {
                        int side = Parent.Transform.FaceRight ? 1 : -1;
                        if (distenceX * side < 0)
                        {
                            MissileDestory();
                        }
                    }
                }
            }
            else
            {
                // Lifetime outside stretch mode: after m_nFlyTime frames the missile either moves
                // to brother state 91 (DestoryTo) or is destroyed, and the counter restarts from 0
                // in both cases.
                if (accLiveTime >= (Parent.Behavior as LSMissileBehavior).MissileLaunch.m_nFlyTime)
                {
                    if ((int)eTimeOverResult.DestoryTo == (Parent.Behavior as LSMissileBehavior).MissileLaunch.m_emDestroyRes)
                    {
                        this.GotoBrotherState(91);
                    }
                    else
                    {
                        Parent.Destroy();
                    }
                    accLiveTime = 0;
                }
            }
        }

        /// <summary>
        /// Only DestoryMissle is handled; other event kinds are ignored.
        /// </summary>
        public void OnReceiveEvent(GameData.XplActTemplate.StructActTemplate.FrameData.Event.SendEventToMissile ActingEvent)
        {
            switch (ActingEvent.m_emMissileEventEnum)
            {
                case eSkillToMissileEvent.DestoryMissle:
                    {
                        MissileDestory();
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared end path for the stage 3 timeout, the distance check and the DestoryMissle event;
        /// it sends the same message 54 as OnStateEnd.
        /// </summary>
        private void MissileDestory()
        {
            Parent.Visual.SetParticleScale(0);
            Parent.Destroy();
            accLiveTime = 0;
            if (strethEffect != null)
            {
                strethEffect.SetEnable(false);
                strethEffect = null;
            }
            (Parent as IMsgPipe).ProcessMsg(54);
        }

        private void StartStage1(GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.Stretch.Stage1 stageInfo)
        {
            // The velocity is flipped to match the facing, then applied with the anchor.
            LSVector vel = stageInfo.m_vecVel;
            // Anchor and x velocity flip together: facing right uses -0.5 and a negated x.
            // Example: a config x of 200 becomes -200.
            float anchor = 0.5f;
            if (Parent.Transform.FaceRight)
            {
                vel.x = -vel.x;
                anchor = -0.5f;
            }

            Parent.Transform.Vel = vel;
            Parent.Visual.SetStretchEffectAnchor(anchor);
        }

        /// <summary>
        /// Same flip rule as StartStage1, applied to stage 3's velocity.
        /// </summary>
        private void StartStage3(GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.Stretch.Stage3 stageInfo)
        {
            LSVector vel = stageInfo.m_vecVel;
            float anchor = 0.5f;
            if (Parent.Transform.FaceRight)
            {
                vel.x = -vel.x;
                anchor = -0.5f;
            }


            Parent.Transform.Vel = vel;
            Parent.Visual.SetStretchEffectAnchor(anchor);
        }

        // 追踪走向设置
        private void TraceAim(LSEntity traceTarget, LSVector aimVel, GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData missileLaunch)
        {
            // Checked here as well because the Trace_LockArea path passes a freshly found target
            // without a liveness check.
            if (traceTarget == null || !traceTarget.Attribute.IsAlive)
                return;

            // Position steering runs for any m_nAutoAim value above NoAim.
            if (missileLaunch.m_nAutoAim > (int)eAutoAim.NoAim)
            {
                // NODE mode aims at the target's named attack box plus a deviation whose x is
                // negated when bMissileFaceRight is set.
                if (missileLaunch.m_emTraceLockType == eTraceLockType.NODE)
                {
                    string strBackNode = missileLaunch.m_strBackNode;
                    LSVector backNodePos = traceTarget.Model.GetAttackBoxPos(strBackNode);

                    LSVector vecDeviation = LSVector.Zero;
                    float fDistance = 0.0f;
                    vecDeviation = new LSVector(missileLaunch.m_oBackDeviationPos.m_nX, missileLaunch.m_oBackDeviationPos.m_nY, missileLaunch.m_oBackDeviationPos.m_nZ);
                    if ((Parent.Behavior as LSMissileBehavior).bMissileFaceRight)
                        vecDeviation.x = -vecDeviation.x;

                    vecDeviation += backNodePos;
                    fDistance = LSVector.Distance(vecDeviation, Parent.Transform.Pos);

                    // Arrival test: within 30 units, or on the frame after a snap has set
                    // isEnterTarget, the missile is destroyed.
                    if (fDistance < 30.0f || isEnterTarget)
                    {  // 防止抖动和到前面去了
                        Parent.Destroy();
                    }
                    else
                    {
                        // speed is the length of aimVel. Example: with aimVel (300, 0, 0), a point
                        // 200 away is snapped onto and sets isEnterTarget, while a point 500 away
                        // is approached by one Lerp_Custom step.
                        long speed = LSVector.Distance(aimVel, LSVector.Zero);
                        if (fDistance < speed && speed > 0)
                        {
                            isEnterTarget = true;
                            Parent.Transform.SetPos(vecDeviation, true);
                        }
                        else
                        {
                            Parent.Transform.SetPos(LSMathUtil.Lerp_Custom(Parent.Transform.Pos, vecDeviation, aimVel), true);
                        }
                    }
                }
                else
                {
                    // Other lock types aim at the target's position raised by ChestHeight. Beyond
                    // 1000 units the missile steps toward that point with Lerp_Custom; within 1000
                    // it is placed on the point directly.
                    long length = LSVector.Distance(traceTarget.Transform.Pos + new LSVector(0, traceTarget.Attribute.ChestHeight, 0), Parent.Transform.Pos);
                    if (length > 1000)
                    {
                        Parent.Transform.SetPos(Lerp_Custom(Parent.Transform.Pos, (traceTarget.Transform.Pos + new LSVector(0, traceTarget.Attribute.ChestHeight, 0)), aimVel), true);
                    }
                    else
                    {
                        Parent.Transform.SetPos(traceTarget.Transform.Pos + new LSVector(0, traceTarget.Attribute.ChestHeight, 0), true);
                    }
                }
                
            }

            // Rotation depends on the aim mode; each branch needs a visual, its MainTrans and the
            // target's Avatar.
            if (missileLaunch.m_nAutoAim == (int)eAutoAim.AimAndRotase)
            {//--追踪并调整朝向            
                if (Parent.Visual != null && Parent.Visual.MainTrans != null && traceTarget.Avatar != null)
                {
                    Parent.Visual.AjustRotation(traceTarget, MAX_LOOCROTATION_SPEED);
                }
            }
            else if (missileLaunch.m_nAutoAim == (int)eAutoAim.AimAndNoRotase)
            {//--追踪 不调整朝向
                if (Parent.Visual != null && Parent.Visual.MainTrans != null && traceTarget.Avatar != null)
                {
                    // Turns 180 degrees about y when the target lies to the left, and 0 otherwise.
                    if (Parent.Transform.Pos.x > traceTarget.Transform.Pos.x)
                    {
                        Parent.Visual.SetRotation(new LSVector(0,LSDataHelper.U3DInt2LSInt(180),0));
                    }
                    else
                    {
                        Parent.Visual.SetRotation(new LSVector(0, 0, 0));
                    }
                    
                }
            }
            else if (missileLaunch.m_nAutoAim == (int)eAutoAim.StretchEffect)
            {
                // FinishRotate is set before the visual check, so the X/Z adjustment is attempted
                // at most once per state begin.
                if (FinishRotate == false)
                {
                    FinishRotate = true;
                    if (Parent.Visual != null && Parent.Visual.MainTrans != null && traceTarget.Avatar != null)
                    {
                        Parent.Visual.AjustRotationXAndZ(traceTarget, MAX_LOOCROTATION_SPEED);
                    }
                }
            }
        }

        /// <summary>
        /// Steps from 'from' along the unit direction toward 'to', scaled by t through
        /// LSVector.Scale with 10000 as its third argument. Callers handle arrival by snapping or
        /// destroying.
        /// </summary>
        public static LSVector Lerp_Custom(LSVector from, LSVector to, LSVector t)
        {
            LSVector v = (to - from).normalized;
            return from + LSVector.Scale(v, t, 10000L);
        }

        /// <summary>
        /// 根据playerId获取目标
        /// </summary>
        private LSEntity GetTarget(long playerID)
        {
            if (playerID == 0)
                return (Parent.Behavior as LSMissileBehavior).MissileParam.traceTarget;

            List<LSEntity> players = Parent.EntityWorld.EntityCollection.Player;
            if (players == null)
                return null;

            LSEntity player = null;
            for (int i = 0; i < players.Count; i++)
            {
                player = players[i];
                if (player != null && player.PlayerGUID == playerID && player.IsCurEntityInUse)
                    return player;
            }
            return null;
        }

        /// <summary>
        /// Stretch missiles ignore hit messages here; their ending is handled by the stretch
        /// timeline instead.
        /// </summary>
        public void OnAttackSuc(LSHitContext context)
        {
            //特殊效果
            if (mMissileParamData != null && mMissileParamData.m_nAutoAim == (int)eAutoAim.StretchEffect)
            {
                if (mMissileParamData.m_oStretch != null && !string.IsNullOrEmpty(mMissileParamData.m_oStretch.m_strparticlePath))
                {
                    return;
                }
            }

            GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData launch = (Parent.Behavior as LSMissileBehavior).MissileLaunch;
            switch (launch.m_emHitRes)
            {
                case eHitResult.Destory:
                    Parent.Destroy();
                    break;
                case eHitResult.DestoryTo:
                    this.GotoBrotherState(91);
                    break;
                case eHitResult.Rebound:
                    // Rebound negates only the x velocity.
                    LSVector newVel = Parent.Transform.Vel;
                    newVel.x = -newVel.x;
                    Parent.Transform.Vel = newVel;
                    break;
                case eHitResult.Pass:
                    break;
            }
        }

        /// <summary>
        /// Copies the counters and flags, shares mMissileParamData by reference, writes the
        /// launcher behavior into this state's own object through its Overwrite, and restores
        /// playerEntity and launchStartPos through their helpers.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSMissileState_AutoAim)
            {
                LSMissileState_AutoAim o = other as LSMissileState_AutoAim;
                this.mMissileParamData = o.mMissileParamData;
                this.accLiveTime = o.accLiveTime;
                this.bTraceTargetInvalid = o.bTraceTargetInvalid;
                this.isEnterTarget = o.isEnterTarget;
                this.FinishRotate = o.FinishRotate;
                if (o.parentLaucherBehavior == null)
                {
                    this.parentLaucherBehavior = null;
                }
                else
                {
                    if (this.parentLaucherBehavior == null)
                        this.parentLaucherBehavior = new LSMissileLauncherBehavior();
                    this.parentLaucherBehavior.Overwrite(o.parentLaucherBehavior);
                }

                // RollBacking playerEntity
                this.playerEntity = BattleLogic.SnapshotHelper.Overwrite_LSEntity(this.playerEntity, o.playerEntity);
                // RollBacking launchStartPos
                this.launchStartPos = GameData.GameDataExtension.Overwrite(this.launchStartPos, o.launchStartPos);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);

        }

        #endregion
    }
}
