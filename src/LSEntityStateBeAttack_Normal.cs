/*
 * Handles an ordinary hit that pushes the entity back along the ground or into the air.
 * OnStateBegin validates its data, reads attacker, owner and damage from the parameter array, and
 * takes the bounce count and physics effects of the hit. It then plays Back_01, starts sliding and
 * applies the hit through DoActBegin. Each OnUpdate ends an animation freeze once horizontal speed
 * falls below 500. When velocity is exactly zero, it runs the one-shot back-recover slowdown and,
 * once Back_01 has ended, either starts death or returns to BeatEmpty. Message handlers cover
 * landing, which leads to lay or bounce, a kept slowdown and bouncing off a block.
 */
using DeepCopy;
using GameData;
using libLockstep;
using System;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_Normal : LSEntityState_BaseBeAttack
    {
        /// <summary>
        /// 开始减速
        /// </summary>
        private const int nDeltaVelX = 500;

        public LSEntityStateBeAttack_Normal() { }
        public LSEntityStateBeAttack_Normal(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        { }

        #region override

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int)EntityMessage.EntityCommand_KeepSlowDown, KeepSlowDown);
            RegisterMsg<bool>((int)EntityMessage.EntityCommand_BeAttackToBlock, OnBeAttackToBlock);
            RegisterMsg((int)EntityMessage.EntityCommand_DropOnGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // These checks log and stop before data.BeAttackNormalData.Reset, so a failed check
            // leaves the previous hit's values in place.
            if (Parent == null)
            {
                LSLog.LogError("LSEntityStateBeAttack_Normal OnStateBegin error Parent == null");
                return;
            }
            if (data == null)
            {
                LSLog.LogError("LSEntityStateBeAttack_Normal OnStateBegin error data == null");
                return;
            }
            if (data.BeAttackNormalData == null)
            {
                LSLog.LogError("LSEntityStateBeAttack_Normal OnStateBegin error data.BeAttackNormalData == null");
                return;
            }
            data.BeAttackNormalData.Reset();
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                return;
            }
            
            LSBehaviorComponentData behaviorComponentData = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData);
            if (behaviorComponentData != null)
            {
                BeHitEntityActing curActing = behaviorComponentData.CurBeHitActing;
                if (curActing == null)
                {
                    GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                    return;
                }

                if (parameter.Length >= 3 && parameter[1] != null && parameter[2] != null)
                {
                    long tempLong = 0;
                    // The id is parsed from its text, so an int or a long both work. Text that
                    // does not parse leaves the id at 0.
                    long.TryParse(parameter[1].ToString(), out tempLong);
                    data.AttackerNetID = tempLong;
                    data.AttackerOwnerNetID = tempLong;
                    hitBack = (bool)parameter[2];
                }

                LSDamageData damageData = new LSDamageData();
                if (parameter.Length == 5)
                {
                    /// 攻击者ownerID
                    long tempLong = 0;
                    long.TryParse(parameter[3].ToString(), out tempLong);
                    data.AttackerOwnerNetID = tempLong;
                    damageData = (LSDamageData)parameter[4];
                }
                else if (parameter.Length == 4)
                {
                    damageData = (LSDamageData)parameter[3];
                }

                if (curActing.beHitActingData != null)
                    data.BeAttackNormalData.m_nMaxBounceCount = curActing.beHitActingData.m_nBounce;

                // Looks up the entity by the plain attacker id, not the owner id, to read the
                // physics effect of its current damage.
                LSEntity attackEntity = Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerNetID);
                if (attackEntity != null)
                {
                    global::GameData.XplCommon.AttackPhysEffect tmpPhysEffect = attackEntity.Attribute.DamageData.sPhysData;
                    if (tmpPhysEffect != null)
                    {
                        data.BeAttackNormalData.m_bIsNeedSlowDown = tmpPhysEffect.m_bKeepSlowDown;
                        // With no back-recover data, recovery is switched off. That also sets
                        // frequency to -1, so OnStuckFinished does nothing.
                        if (tmpPhysEffect.m_oBackRecover != null)
                        {
                            StartBackRecover(tmpPhysEffect.m_oBackRecover.m_nBackRecover_SlowDownTime, tmpPhysEffect.m_oBackRecover.m_nBackRecover_SlowDownMut, tmpPhysEffect.m_oBackRecover.m_nBackRecover_Frequency);
                        }
                        else
                        {
                            StopBackRecover();
                        }
                    }
                }
                
                PlayBehitActingAnim("Back_01", false, hitBack);

                if (curActing.beHitActingData != null)
                {
                    if (!curActing.beHitActingData.m_bnotSlide)
                        Parent.Transform.StartSliding(curActing.beHitActingData.m_nGroundDrag * 10000 / Config.FRAME_RATE);
                }

                if (Parent.Audio != null)
                    Parent.Audio.PlayHurtedVoc();

                /// 需要最后执行，因为存在动作在Apply阶段，瞬间死亡打断的需求。所以把逻辑都执行了，最后再执行Apply
                DoActBegin(curActing.beHitActingData, damageData);

                // Applies the hit's max-range slow speed-up only when both Behavior and that data
                // are present.
                if (Behavior != null)
                {
                    if (curActing.beHitActingData != null && curActing.beHitActingData.m_oBeHitMaxRangeSlow != null)
                    {
                        Behavior.BehitAccAnim(curActing.beHitActingData.m_oBeHitMaxRangeSlow.m_nBeginActingAccAnimTime, curActing.beHitActingData.m_oBeHitMaxRangeSlow.m_nBeginActingAccAnimRatio);
                    }
                }
            }
            else
            {
                LSLog.LogError("LSEntityStateBeAttack_Normal OnStateBegin error behaviorComponentData == null");
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            // Zeroes velocity so the push does not carry into the next state.
            Parent.Transform.Vel = LSVector.Zero;

            StopBackRecover();

            // Removes the handler that UpdateBackRecover may have added.
            if(Parent.Behavior.OnStuckFinished != null)
                Parent.Behavior.OnStuckFinished -= OnStuckFinished;

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (data.BeAttackNormalData.m_bSlowDown)
            {                
                // Uses a fixed 500: an x velocity of -480 ends the freeze and 520 keeps it. Anim
                // layer 0 speed is then cleared.
                if (Math.Abs(Parent.Transform.Vel.x) < 500)
                {
                    data.BeAttackNormalData.m_bSlowDown = false;
                    if (Parent.Model != null)
                        Parent.Model.ClearAnimSpeed(0);
                }
            }

            /// 注意现在是走Back&Recover之后完成/在动作完全播放完成之前会加速减速，所以造成了Back&Recover
            if (Parent.Transform.Vel == LSVector.Zero)
            {
                UpdateBackRecover();

                if (data.BeAttackNormalData.isAmimateEnd)
                {
                    // 死亡判定
                    if (!Parent.Attribute.IsAlive)
                    {
                        // Death is credited to the owner id, which equals the attacker id unless a
                        // five-entry call set it.
                        Parent.Behavior.DoDead(DeadType.Normal, Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerOwnerNetID));
                    }
                    else
                    {
                        GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                    }
                }
            }
        }

        public void OnDropOnGround()
        {
            EntityTempData tpldata = DataLayer.Instance.entityTempData;
            global::GameData.EntityTplData tplinfo = tpldata.GetEntityTempByID(Parent.TemplateID);

            Parent.Audio.PlayActionAudio(tplinfo.strDropOnGroundSoundID);
            // Uses the first shake entry, whereas GroundBounce uses the second.
            if (tplinfo.listFallShakeCamera != null && tplinfo.listFallShakeCamera.Count > 0)
            {
                LSSingleton<CameraManager>.Instance.ShakeCamera(tplinfo.listFallShakeCamera[0]);
            }

            BeHitEntityActing curActing = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).CurBeHitActing;

            // 自己跟着滑
            Parent.Transform.StartSliding(curActing.beHitActingData.m_nGroundDrag * 10000 / Config.FRAME_RATE);

            if (data.BeAttackNormalData.m_nMaxBounceCount == 0)
            {
                // With no bounces, protection follows the lay-protect attribute and the entity
                // lies down. Otherwise DoBounce gets the count, owner id, facing and both bounce
                // clip names.
                Parent.CountProtectComp.SetProtect(Parent.Attribute.LayProtect);
                Behavior.InLay = true;
                Behavior.DoLayCommon(data.AttackerOwnerNetID, hitBack);
            }
            else
            {
                Behavior.DoBounce(data.BeAttackNormalData.m_nMaxBounceCount, data.AttackerOwnerNetID, hitBack, curActing.beHitActingData.m_strBounceName, curActing.beHitActingData.m_strHitBackBounceName);
            }

        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            base.OnKeyDown(input);
            // The J key leaves for Parry only while parryFree is set.
            if (parryFree && InputKeyDefine.J == input)
            {
                GotoBrotherState((int)EntityStateType.Behavior_BeHit_Parry);
            }
        }

        public override void OnAnimateEnd(string strName)
        {
            // A null CurStep counts as Back_01, so the state still finishes if no step was
            // recorded.
            if (data.CurStep == null || data.CurStep.Equals("Back_01"))
            {
                data.BeAttackNormalData.isAmimateEnd = true;
            }
        }

        #endregion

        #region 自定义

        private void UpdateBackRecover()
        {
            // isRecover is a one-shot flag. The first zero-velocity tick hooks OnStuckFinished,
            // starts the slowdown and clears the flag, so later ticks do nothing.
            if (data.BeAttackNormalData.backRecover.isRecover)
            {
                /// 注册结束时切回正常速度
                Parent.Behavior.OnStuckFinished += OnStuckFinished;
                /// 顿帧 播动作
                Parent.Behavior.SlowDown(data.BeAttackNormalData.backRecover.slowDownTime, data.BeAttackNormalData.backRecover.slowDownMut);
                /// 把受击行为改成false
                data.BeAttackNormalData.backRecover.isRecover = false;
            }
        }

        private void StartBackRecover(int time, int mut, int f)
        {
            data.BeAttackNormalData.backRecover.getValues(true, time, mut, f);
        }

        private void StopBackRecover()
        {
            // A frequency of -1 is the off value that OnStuckFinished checks.
            data.BeAttackNormalData.backRecover.getValues(false, 0, 0, -1);
        }

        private void OnStuckFinished()
        {
            // After the slowdown, anim layer 1 speed is set to the recorded frequency.
            if (data.BeAttackNormalData.backRecover.frequency >= 0)
                Parent.Model.ModifyAnimSpeed(1, data.BeAttackNormalData.backRecover.frequency);
        }

        private void KeepSlowDown()
        {
            // Only hits whose physics effect asked for it freeze the animation. OnUpdate releases
            // the freeze when horizontal speed drops below 500.
            if (!data.BeAttackNormalData.m_bIsNeedSlowDown)
                return;
            data.BeAttackNormalData.m_bSlowDown = true;
            Parent.Model.ModifyAnimSpeed(0, 0);
        }

        /// <summary>
        /// 反向弹开
        /// </summary>
        private void OnBeAttackToBlock(bool rightBlock)
        {
            bool reverse = false;
            if (rightBlock && Parent.Transform.FaceRight)
            {
                reverse = false;
            }
            else if (rightBlock && !Parent.Transform.FaceRight)
            {
                reverse = true;
            }
            else if (!rightBlock && Parent.Transform.FaceRight)
            {
                reverse = false;
            }
            else if (!rightBlock && !Parent.Transform.FaceRight)
            {
                reverse = true;
            }
            // Plays land_to_air_01 as the rebound acting, mirrored when reverse is true.
            Parent.Behavior.SetReboundActing("land_to_air_01", reverse);
        }

        #endregion

        public override void Overwrite(LSState other)
        {
            // This class declares no fields, so only base.Overwrite and Overwrite_Custom take
            // effect after the guard.
            if (HasOverwrite(this))
                return;

            if (other as LSEntityStateBeAttack_Normal != null)
            {
                LSEntityStateBeAttack_Normal otherState = other as LSEntityStateBeAttack_Normal;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
