/*
 * Keeps a missile hidden for the launcher's m_nLaunchWaitTime ticks, then launches it.
 * DoIdleToActive places the missile around its locked target, turns it on directly or through a
 * warning effect, and picks a target when it auto-aims. It then switches to one of four flight
 * states, and in the same call still adds the aura buff, catch settings and attack physics. The
 * launch settings come from the missile's LSMissileBehavior.
 */
using DeepCopy;
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileState_Idle : LSEntityState
    {
        /// <summary>
        /// Cleared after the wait time is reached, so activation happens only once per entry.
        /// </summary>
        private bool waitActive = false;
        /// <summary>
        /// Forces a second hide on the first tick after the state begins.
        /// </summary>
        private bool waitHide = false;
        private int accActiveTime;

        public LSMissileState_Idle()
        {

        }

        public LSMissileState_Idle(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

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
            Parent.Visual.SetActive(false);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (waitHide)
            {
                Parent.Visual.SetActive(false);
                waitHide = false;
            }

            if (waitActive)
            {
                // Counts from 1, so with m_nLaunchWaitTime 3 the missile activates on the third
                // tick.
                ++accActiveTime;
                if (accActiveTime >= (Parent.GetComponent<LSBehavior>() as LSMissileBehavior).MissileLaunch.m_nLaunchWaitTime)
                {
                    DoIdleToActive();
                    waitActive = false;
                }
            }
        }

        private void DoIdleToActive()
        {
            var curBehavior = Parent.GetComponent<LSBehavior>() as LSMissileBehavior;
            XplMissileLaunch.StructMissileLaunch.MissileParamData missileLaunch = curBehavior.MissileLaunch;
            LSMissileLaunchingParam missileParam = curBehavior.MissileParam;

            //吸附
            var adsorbComponent = Parent.GetComponent<LSAdsorbComp>();
            // Adsorption starts only when the entity has the component and the launch data
            // configures a force.
            if (adsorbComponent != null && missileLaunch.m_oAdsorbForce != null)
            {
                adsorbComponent.InitData(missileLaunch.m_oAdsorbForce);
                adsorbComponent.Start();
            }
            //生成位置
            if (missileParam.transLockTarget != null)
            {
                if (missileLaunch.m_oPosPitch != null)
                {
                    var posPitch = missileLaunch.m_oPosPitch;
                    int x = 0, y = 0, z = 0;

                    // Each axis offset is random between the first two entries, or fixed at the
                    // single entry when only one is given. An axis with no list stays 0.
                    if (posPitch.m_arrX != null)
                    {
                        if (posPitch.m_arrX.Count > 1)
                        {
                            x = Parent.EntityWorld.GameRandom.Range(posPitch.m_arrX[0], posPitch.m_arrX[1]);
                        }
                        else
                        {
                            x = Parent.EntityWorld.GameRandom.Range(posPitch.m_arrX[0], posPitch.m_arrX[0]);
                        }
                    }
                    if (posPitch.m_arrY != null)
                    {
                        if (posPitch.m_arrY.Count > 1)
                        {
                            y = Parent.EntityWorld.GameRandom.Range(posPitch.m_arrY[0], posPitch.m_arrY[1]);
                        }
                        else
                        {
                            y = Parent.EntityWorld.GameRandom.Range(posPitch.m_arrY[0], posPitch.m_arrY[0]);
                        }
                    }
                    if (posPitch.m_arrZ != null)
                    {
                        if (posPitch.m_arrZ.Count > 1)
                        {
                            z = Parent.EntityWorld.GameRandom.Range(posPitch.m_arrZ[0], posPitch.m_arrZ[1]);
                        }
                        else
                        {
                            z = Parent.EntityWorld.GameRandom.Range(posPitch.m_arrZ[0], posPitch.m_arrZ[0]);
                        }
                    }

                    missileParam.ptPos = new LSVector(x, y, z);
                }
                else
                {
                    missileParam.ptPos = LSVector.Zero;
                }

                // Mirrors the x offset when facing right: an offset of 50 becomes -50 before the
                // target's position is added.
                if (missileParam.bFaceRight)
                    missileParam.ptPos.x *= -1;
                missileParam.ptPos += missileParam.transLockTarget.Transform.Pos;
                // A height of -1000000 or lower is replaced by the ground height computed at that
                // point.
                if (missileParam.ptPos.y <= -1000000)
                    missileParam.ptPos.y = game.GroundPickManager.CalculatePointHeight(ref missileParam.ptPos);
                Parent.Transform.SetPos(missileParam.ptPos,true);
            }
            //激活
            if (missileLaunch.m_oWarningEffect != null)
            {
                Parent.Behavior.ActiveWarningEffect(missileLaunch.m_oWarningEffect);
            }
            else
            {
                Parent.Visual.SetActive(true);
                Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, true);
                Parent.Model.PlayAllAnim();
            }
            Parent.Visual.SetPos(Parent.Transform.Pos);

            //追踪类型
            if (missileLaunch.m_nAutoAim > 0)
            {
                //循环追踪
                if (missileLaunch.m_bLoopAutoAim)
                {
                    // Looping aim searches with the launcher's current child-missile count, and
                    // the launcher picks the target from that list.
                    List<LSEntity> list = new List<LSEntity>();
                    LSEntity entity = (Parent.Behavior as LSMissileBehavior).Lancher;
                    int curMissileCount = (entity.Behavior as LSMissileLauncherBehavior).listChildMissile.Count;
                    Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, list, (eTraceType)missileLaunch.m_emTraceType,
                        (eTraceLockType)missileLaunch.m_emTraceLockType, missileLaunch.m_nLockArea, curMissileCount);
                    if (list.Count > 0)
                    {
                        missileParam.traceTarget = (entity.Behavior as LSMissileLauncherBehavior).FindAimTargetInAutoAimTargetList(list);
                    }
                }
                //单次追踪
                else
                {
                    // Single aim keeps an existing target and otherwise takes the first entity
                    // found by a one-entity search.
                    if (missileParam.traceTarget == null)
                    {
                        List<LSEntity> list = new List<LSEntity>();
                        Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, list, (eTraceType)missileLaunch.m_emTraceType,
                               (eTraceLockType)missileLaunch.m_emTraceLockType, missileLaunch.m_nLockArea, 1);
                        if (list.Count > 0)
                            missileParam.traceTarget = list[0];
                    }
                }
                // The flight state is chosen in this order: auto-aim, bouncing, stretch with a
                // particle path, then plain flight.
                GotoBrotherState((int)LSEntityStateType.MissileAimFly);
            }
            else if (missileLaunch.m_bBounding)
                GotoBrotherState((int)LSEntityStateType.MissileBouncingFly);
            else if (missileLaunch.m_oStretch != null && !string.IsNullOrEmpty(missileLaunch.m_oStretch.m_strparticlePath))
                GotoBrotherState((int)LSEntityStateType.MissileDelayEffect);
            else
                GotoBrotherState((int)LSEntityStateType.MissileFly);

            //光环
            if (missileLaunch.m_nAuraID != 0)
            {
                // An aura ID of 0 adds nothing. The buff is added only when the entity has a buff
                // system.
                var v = SBuffAddContext.New();
                v.nBuffID = missileLaunch.m_nAuraID;
                v.nStartFrame = Parent.EntityWorld.GetFrameIndex();
                v.eTypeUse = eUseType.eUseType_Aura;
                v.addPath = new List<eSrcPath>();
                v.addPath.Add(eSrcPath.LianHua);
                v.triggerNetID = Parent.BuddyID;
                v.nBufferDamage = 0;
                v.nOrgAllDamage = 0;
                v.defaultOverlayCount = 0;
                if (Parent.BuffSystem != null)
                    Parent.BuffSystem.AddBuff(v);
            }

            if (missileLaunch.m_oCatchParam != null)
            {
                // Catch settings copy the configured maximum target count into the entity's catch
                // behavior data.
                Parent.IsCatchBegin = true;
                Parent.IsCanCatch = true;
                Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>((int)EM_BehaviorData.BehaviorData_Catch).m_nMaxTargetCount = missileLaunch.m_oCatchParam.m_nCatchMaxCount;
            }

            Parent.Behavior.CalcuAttackPhysData();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            // Only the three wait and counter fields are copied; the launch data is read from the
            // behavior each time.
            if(other is LSMissileState_Idle)
            {
                LSMissileState_Idle s =other as LSMissileState_Idle;
                waitActive = s.waitActive;
                waitHide = s.waitHide;
                accActiveTime = s.accActiveTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
