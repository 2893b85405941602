/*
 * Runs the launch reaction: the entity is thrown up by the base DoActBegin push and may get a
 * delayed second launch. It hovers at the apex, then falls, lands, and either lies down or
 * bounces. Per-hit progress lives in data.BeAttackThrowData (start frame, bounce count, previous
 * velocity, throw-slow flag), so snapshots of the shared hit record restore it. OnUpdate drives
 * the air phases, OnAnimateEnd chains the Throw animations, the DropOnGround message ends the
 * flight, and OnStateEnd undoes the lying-down flags that landing sets.
 */
using System;
using DeepCopy;
using GameData;
using static GameData.XplCommon;
using System.Diagnostics;
using libLockstep;
using static libLockstep.Config;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_Throw : LSEntityState_BaseBeAttack
    {
        /// <summary>
        /// The hit acting captured at begin, reused by OnUpdate and the landing handler; it is
        /// deep-copied in Overwrite.
        /// </summary>
        protected BeHitEntityActing beHitEntityActing = null;

        public LSEntityStateBeAttack_Throw()
        {
        }

        public LSEntityStateBeAttack_Throw(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            // Does not call base.OnStateInit, so the base KEY_DOWN handler is not registered for
            // this state.
            RegisterMsg((int)MsgType.DropOnGround, OnDropOnGround);
            RegisterMsg<bool>((int)MsgType.BEATTACK_TO_BLOCK, OnBeAttackToBlock);
        }

        //parameter[0] namestr
        //       1    targetID
        //       2    bBackFace
        //       3    damagedata
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            data.CurStep = null;
            // Throw progress is reset and the start frame recorded before the early exits, so the
            // delayed launch counts frames from this begin.
            data.BeAttackThrowData.isActiveThrowSlow = false;
            data.BeAttackThrowData.curFrameIndex = Parent.EntityWorld.GetFrameIndex();
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }
            beHitEntityActing = Behavior.GetCurHitActing();
            if (beHitEntityActing == null)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }
            // parameter[1] and the five-element parameter[3] are cast directly and must be boxed
            // Int64; parameter[2] must be a boxed bool.
            if (parameter.Length >= 3 && parameter[1] != null && parameter[2] != null)
            {
                data.AttackerNetID = (Int64)parameter[1];
                data.AttackerOwnerNetID = data.AttackerNetID;
                hitBack = (bool)parameter[2];
            }
            LSDamageData lsDamageData = new LSDamageData();
            if (parameter.Length == 5)
            {
                data.AttackerOwnerNetID = (Int64)parameter[3];
                lsDamageData = (LSDamageData)parameter[4];
            }
            else if (parameter.Length == 4)
            {
                lsDamageData = (LSDamageData)parameter[3];
            }
			
            //STOP slideing when attack hit ground
            Parent.Transform.EndSliding();

            // The bounce count decides at landing between lying down and bouncing; 0 means lie
            // down.
            data.BeAttackThrowData.m_nMaxBounceCount = beHitEntityActing.beHitActingData.m_nBounce;
            data.BeAttackThrowData.m_fFirstHigh = beHitEntityActing.beHitActingData.m_nFirstHigh;
            // Throw_01 starts the chain that OnAnimateEnd continues with Throw_02.
            PlayBehitActingAnim("Throw_01",false,hitBack);
			
			
            // send to entity

            if (beHitEntityActing.beHitActingData.m_oBeHitMaxRangeSlow != null)
                Behavior.BehitAccAnim(beHitEntityActing.beHitActingData.m_oBeHitMaxRangeSlow.m_nBeginActingAccAnimTime,
                    beHitEntityActing.beHitActingData.m_oBeHitMaxRangeSlow.m_nBeginActingAccAnimRatio);
            Parent.Audio.PlayHurtedVoc();
            // The previous velocity is cleared before the launch so a stale rising y from the last
            // hit cannot trigger the apex check on the first frame.
            data.BeAttackThrowData.m_lastVel = LSVector.Zero;
            // DoActBegin applies the launch velocity and gravity, so it runs after the animation
            // and the state reset.
            DoActBegin(beHitEntityActing.beHitActingData, lsDamageData);
        }

        protected override void OnStateEnd()
        {
            // Undoes what a lie-down landing set: lay protection off, InLay cleared and the height
            // lock released.
            base.OnStateEnd();
            Parent.CountProtectComp.SetProtect(false);
            Behavior.InLay = false;
            Parent.Transform.Lock_YHeight = 0;
        }

        protected override void OnUpdate()
        {
            // Does not call base.OnUpdate; this state detects the apex itself with
            // BeAttackThrowData.m_lastVel instead of the base VecLastVel.
            if (Parent.Transform.InAir)
            {

                if (beHitEntityActing != null && beHitEntityActing.beHitActingData != null)
                {

                    //处理滞空动画发起位移
                    if (beHitEntityActing.beHitActingData.m_oBeHitThrowSlow != null)
                    {

                        // The delayed launch fires at most once per hit and only for a positive
                        // trigger. Reaching the apex also sets isActiveThrowSlow, so a trigger
                        // that has not fired by then never fires.
                        if (!data.BeAttackThrowData.isActiveThrowSlow && beHitEntityActing.beHitActingData.m_oBeHitThrowSlow.m_nframeTrigger > 0)
                        {
                            //当前逻辑帧帧数 - 帧号的开始帧数
                            int nFrame = Parent.EntityWorld.GetFrameIndex() - data.BeAttackThrowData.curFrameIndex;
                            // Example: a state that began at frame 200 with m_nframeTrigger 12
                            // launches on the first airborne update at frame 212 or later.
                            if (nFrame >= beHitEntityActing.beHitActingData.m_oBeHitThrowSlow.m_nframeTrigger)
                            {
                                data.BeAttackThrowData.isActiveThrowSlow=true;
                                LSVector beHitFrameSpeed = beHitEntityActing.beHitActingData.m_oBeHitThrowSlow.m_vecinitialSpeed;
                                // With hitBack the x speed is negated when facing right, otherwise
                                // when facing left. For example, 300 becomes -300 for a hit-back
                                // facing right and stays 300 for a normal hit.
                                if (hitBack)
                                    beHitFrameSpeed.x = Parent.Transform.FaceRight ? (-beHitFrameSpeed.x) : beHitFrameSpeed.x;
                                else
                                    beHitFrameSpeed.x = Parent.Transform.FaceRight ? beHitFrameSpeed.x : (-beHitFrameSpeed.x);

					    // The velocity and jump speed are divided by LS_FRAME_RATE to give
					    // per-frame values, and the configured gravity scale replaces the current
					    // one.
					    Parent.Transform.Vel = beHitFrameSpeed/LSDefine.LS_FRAME_RATE;
                                Parent.Transform.StartJump(
                                    beHitEntityActing.beHitActingData.m_oBeHitThrowSlow.m_vecinitialSpeed.y /
                                    LSDefine.LS_FRAME_RATE,
                                    beHitEntityActing.beHitActingData.m_nInAirDrag * 10000 / (FRAME_RATE));

                                Parent.Transform.SetGravity(beHitEntityActing.beHitActingData.m_oBeHitThrowSlow.m_ngravityScale);
                            }
                        }

                    }

                }



                // Apex: the previous frame was rising and this one is not. The entity hovers,
                // Throw_03 begins the fall, gravity switches to the fall scale (the default when
                // it is 0) and air drag is removed.
                if (data.BeAttackThrowData.m_lastVel.y > 0 && Parent.Transform.Vel.y <= 0)
                {
                    data.BeAttackThrowData.isActiveThrowSlow = true;
                    Parent.Transform.SetAirStay(true, true); 

                    PlayBehitActingAnim("Throw_03", false,hitBack);
                    //设置下落动画较低的下落重力
                    Parent.Transform.SetGravity(beHitEntityActing.beHitActingData.m_nGravityScaleDown == 0 ? LSDefine.GravityDef : beHitEntityActing.beHitActingData.m_nGravityScaleDown);
                    Parent.Transform.SetAirSpeedDrag(0);
                }
            }

            // Recorded every frame, airborne or not, so the apex test always compares against the
            // frame just before.
            data.BeAttackThrowData.m_lastVel = Parent.Transform.Vel;
        }

        public override void OnAnimateEnd(string strName)
        {
            // With no current step, no animation follows.
            if (string.IsNullOrEmpty(data.CurStep)) return;

            if (Parent != null && Parent.EffectVisual != null)        
            {        
                Parent.EffectVisual.OnEntityActionStateEnd();        
            }   

            // Throw_01 leads to Throw_02, Throw_03 to Throw_04 and Throw_04 to Throw_05; Throw_02
            // and Throw_05 get no follow-up here.
            if (data.CurStep.Equals("Throw_01"))
            {
                PlayBehitActingAnim("Throw_02", false,hitBack);
            }
            if (data.CurStep.Equals("Throw_03"))
            {
                PlayBehitActingAnim("Throw_04", false,hitBack);
            }
            else if (data.CurStep.Equals("Throw_04"))
            {
                PlayBehitActingAnim("Throw_05", false,hitBack);
            }
            if (data.CurStep.Equals("Throw_06"))
            {
                // When Throw_06 ends, the entity lies down unless the current acting has already
                // finished; that case is handled by OnActingNormalEnd.
                if (!Parent.BehaviorData.CurActing.bIsActingEnd)
                {
                    Behavior.DoLayCommon(data.AttackerOwnerNetID, hitBack);
                }
            }
        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            // A normal end of the acting always sends the entity to lie down, using the owner id
            // and the hit-back flag.
            Behavior.DoLayCommon(data.AttackerOwnerNetID,hitBack);
        }
        public void OnDropOnGround()
        {
            // Landing effects come from the entity template: the drop sound and only the first
            // camera-shake entry.
            EntityTempData entityTempData = DataLayer.Instance.entityTempData;
            EntityTplData entityTplData = entityTempData.GetEntityTempByID(Parent.TemplateID);
            // Missing data is logged with a stack trace and the step that needs it is skipped, so
            // the landing still goes as far as it can.
            if (entityTplData == null)
            {
                LSLog.Log(LSLogTag.Default, "OnDropOnGround.entityTplData == null");
                LSLog.Log(LSLogTag.Default, new StackTrace().ToString());
            }
            if (entityTplData != null)
            {
                Parent.Audio.PlayActionAudio(entityTplData.strDropOnGroundSoundID,true);
                if (entityTplData.listFallShakeCamera != null && entityTplData.listFallShakeCamera.Count > 0)
                {
                    LSSingleton<CameraManager>.Instance.ShakeCamera(entityTplData.listFallShakeCamera[0]);
                }
            }
            
            if (beHitEntityActing == null || beHitEntityActing.beHitActingData == null)
            {
                LSLog.Log(LSLogTag.Default, "OnDropOnGround.beHitEntityActing == null");
                LSLog.Log(LSLogTag.Default, new StackTrace().ToString());
            }
            if (beHitEntityActing != null && beHitEntityActing.beHitActingData != null)
            {
                Parent.Transform.StartSliding(beHitEntityActing.beHitActingData.m_nGroundDrag * 10000 / (FRAME_RATE));
            }
            if (data.BeAttackThrowData == null)
            {
                LSLog.Log(LSLogTag.Default, "data.BeAttackThrowData == null");
                LSLog.Log(LSLogTag.Default, new StackTrace().ToString());
            }
            //Control state transition to MISC state
            if (data.BeAttackThrowData != null)
            {
                // Example: 0 bounces plays Throw_06, sets lay protection from the LayProtect
                // attribute and sets InLay, which OnStateEnd undoes. 2 bounces hands off to
                // DoBounce with both bounce names.
                if (data.BeAttackThrowData.m_nMaxBounceCount == 0)
                {
                    PlayBehitActingAnim("Throw_06", false,hitBack);
                    if (Parent.CountProtectComp == null)
                    {
                        LSLog.Log(LSLogTag.Default, "Parent.CountProtectComp == null");
                        LSLog.Log(LSLogTag.Default, new StackTrace().ToString());
                    }
                    if (Parent.CountProtectComp != null)
                    {
                        Parent.CountProtectComp.SetProtect(Parent.Attribute.LayProtect);
                    }
                    Behavior.InLay = true;
                }
                else
                {
                    Behavior.DoBounce(data.BeAttackThrowData.m_nMaxBounceCount, data.AttackerOwnerNetID, hitBack,
                        beHitEntityActing.beHitActingData.m_strBounceName,
                        beHitEntityActing.beHitActingData.m_strHitBackBounceName);
                }
            }
        }
        // 被格挡
        private void OnBeAttackToBlock(bool rightBlock)
        {
            // The result equals the current facing when rightBlock is false and its opposite when
            // it is true. For example, facing right gives false on a right block and true
            // otherwise.
            bool bIsFaceRight = false;
            if (rightBlock && Parent.Transform.FaceRight) //角色朝右 被伤害人伤害方向为左
            {
                bIsFaceRight = false;
            }
            else if (rightBlock && !Parent.Transform.FaceRight)
            {
                bIsFaceRight = true;
            }
            else if (!rightBlock && Parent.Transform.FaceRight)
            {
                bIsFaceRight = true;
            }
            else if (!rightBlock && !Parent.Transform.FaceRight)
            {
                bIsFaceRight = false;
            }

            // Plays air_to_air_01 as the airborne rebound.
            Parent.Behavior.SetReboundActing("air_to_air_01", bIsFaceRight);
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityStateBeAttack_Throw)
            {
                var typed_other = other as LSEntityStateBeAttack_Throw;
                // beHitEntityActing is deep-copied into this state's own object, which is created
                // if absent; a null source clears it.
                if(typed_other.beHitEntityActing == null) {
                    beHitEntityActing = null;
                }else{
                    if(beHitEntityActing == null) beHitEntityActing = new BeHitEntityActing();
                    beHitEntityActing.Overwrite(typed_other.beHitEntityActing);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
