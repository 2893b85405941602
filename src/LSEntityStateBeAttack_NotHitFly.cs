/*
 * Runs a grounded hit reaction in which the entity is pushed and slides but is not launched, then
 * dies or returns to Wait once it has stopped and its animation has ended. OnStateBegin reads the
 * attacker and damage data from the parameter array, arms or disarms the back-recover slowdown
 * from the attacker's physics effect, starts sliding and hands the push to the base DoActBegin.
 * Each OnUpdate watches the velocity: a KEEP_SLOW_ANIMATION freeze lifts when horizontal speed
 * falls under 500, and at zero velocity the armed recover slowdown fires once and the exit is
 * checked. OnAnimateEnd sets the exit flag and forces the velocity to zero.
 */
using System;
using DeepCopy;
using GameData;
using static GameData.XplCommon;
using static libLockstep.Config;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_NotHitFly : LSEntityState_BaseBeAttack
    {
        const int nDeltaVelX = 0500 * 1;

        /// <summary>
        /// Set by OnAnimateEnd; OnUpdate only leaves the state once this is true and the velocity
        /// is zero.
        /// </summary>
        public bool isAmimateEnd = false;
        /// <summary>
        /// True while the KeepSlowDown freeze holds the animation speed at 0; OnUpdate clears it
        /// when the horizontal speed drops.
        /// </summary>
        public bool m_bSlowDown = false;
        /// <summary>
        /// Whether a KEEP_SLOW_ANIMATION message may freeze the animation. It is true at each begin
        /// and is replaced by the attacker's m_bKeepSlowDown when the attacker and its physics data
        /// are found.
        /// </summary>
        private bool m_bIsNeedSlowDown;

        //background recovery info
        BackRecover backRecover;

        public LSEntityStateBeAttack_NotHitFly() { }

        public LSEntityStateBeAttack_NotHitFly (LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int) MsgType.KEEP_SLOW_ANIMATION, KeepSlowDown);
            RegisterMsg<bool>((int)MsgType.BEATTACK_TO_BLOCK, OnBeAttackToBlock);
        }

        //parameter[0] namestr
        //       1    targetID
        //       2    bBackFace
        //       3    damagedata
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
			
			// The per-hit flags are reset before the early exits so a reused state instance does
			// not carry the last hit's values.
			m_bIsNeedSlowDown = true;
            m_bSlowDown = false;
            isAmimateEnd = false;
            curStep = null;
            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }

            BeHitEntityActing curHitActing = Behavior.GetCurHitActing();
            if (curHitActing == null)
            {
                GotoBrotherState((int)EntityStateDefine.Wait);
                return;
            }

            LSDamageData lsDamageData;
            // The attacker id is parsed from the text of parameter[1], so any boxed number type is
            // accepted, and an unparsable value leaves 0. The owner id starts equal to the
            // attacker id and is replaced only by the five-element form.
            if (parameter.Length >= 3 && parameter[1] != null && parameter[2] != null)
            {
                Int64 nAttackerBuddyID = 0;
                Int64.TryParse(parameter[1].ToString(), out nAttackerBuddyID);
                data.AttackerNetID = nAttackerBuddyID;
                data.AttackerOwnerNetID = nAttackerBuddyID;
                hitBack = (bool) parameter[2];
            }
			
			// Layouts: five elements carry the owner id at [3] and the damage data at [4]; four
			// elements carry the damage data at [3]; any other length keeps this empty
			// LSDamageData.
			lsDamageData = new LSDamageData();
            if (parameter.Length == 5)
            {
                Int64 nAttackerOwnerID = 0;
                Int64.TryParse(parameter[3].ToString(), out nAttackerOwnerID);
                data.AttackerOwnerNetID = nAttackerOwnerID;

                lsDamageData = (LSDamageData) parameter[4];
            }
            else if (parameter.Length == 4)
            {
                lsDamageData = (LSDamageData) parameter[3];
            }
			
            // The recover settings come from the attacker's current physics effect, not from the
            // damage data passed in. With no attacker found, the recover keeps whatever values it
            // already held.
            LSEntity attackerEntity = Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerNetID, true);
            if (attackerEntity != null)
            {
                AttackPhysEffect sPhysData = attackerEntity.Attribute.DamageData.sPhysData;
                if (sPhysData != null)
                {
                    m_bIsNeedSlowDown = sPhysData.m_bKeepSlowDown;
                    if (sPhysData.m_oBackRecover != null)
                    {
                        StartBackRecover(sPhysData.m_oBackRecover.m_nBackRecover_SlowDownTime,
                        sPhysData.m_oBackRecover.m_nBackRecover_SlowDownMut,
                        sPhysData.m_oBackRecover.m_nBackRecover_Frequency);

                    }
                    else
                    {
                        StopBackRecover();
                    }
                }
                
            }

			

			//send to entity

			if (curHitActing.beHitActingData != null)
			{
			   // Ground drag is multiplied by 10000 before dividing by FRAME_RATE so integer
			   // division keeps precision; for example, a drag of 3 at a frame rate of 30 gives
			   // 1000 per frame.
			   if (!curHitActing.beHitActingData.m_bnotSlide)
			   	   Parent.Transform.StartSliding(curHitActing.beHitActingData.m_nGroundDrag * 10000 / (FRAME_RATE));
			}
			Parent.Audio.PlayHurtedVoc();
            // DoActBegin reads hitBack and the attacker owner id set above, so it must run after
            // the parameter parsing.
            DoActBegin(curHitActing.beHitActingData, lsDamageData);
				
            if (curHitActing.beHitActingData != null && curHitActing.beHitActingData.m_oBeHitMaxRangeSlow != null)
                Behavior.BehitAccAnim(curHitActing.beHitActingData.m_oBeHitMaxRangeSlow.m_nBeginActingAccAnimTime,
                    curHitActing.beHitActingData.m_oBeHitMaxRangeSlow.m_nBeginActingAccAnimRatio);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Velocity is zeroed and the recover disarmed so neither carries into the next state.
            Parent.Transform.Vel = LSVector.Zero;
            StopBackRecover();
            // Removes the handler that UpdateBackRecover may have added; with no handlers attached
            // the delegate is null and the removal is skipped.
            if(Parent.Behavior.OnStuckFinished != null) 
	            Parent.Behavior.OnStuckFinished -= OnStuckFinished;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            //Setting slow animation speed when it stops
            if (m_bSlowDown)
            {
                // Example: with the freeze on and Vel.x at -450, the absolute value 450 is under
                // 500, so the KeepSlowDown speed tag is cleared and the animation resumes.
                if (Math.Abs(Parent.Transform.Vel.x) < 500)
                {
                    m_bSlowDown = false;
                    if (Parent.Model != null)
                        Parent.Model.ClearAnimSpeed((int)Define.AnimSpeedTag.Tag_KeepSlowDown);
                }
            }

            //Select status by moving or stopping
            if (Parent.Transform.Vel == LSVector.Zero)
            {
                // UpdateBackRecover only acts on the first zero-velocity frame after
                // StartBackRecover, because it clears isRecover.
                UpdateBackRecover();

                //If dead, go to DEAD, Else Go back to WAIT
                if (isAmimateEnd) //用的脚本播放完动画而不是未hookanim接口
                {
                    // The death uses the attacker owner id, so the owner from the five-element
                    // parameter form is credited when one was given.
                    if (!Parent.Attribute.IsAlive)
                    {
                        Parent.Behavior.DoDead(DeadType.Death, Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerOwnerNetID, true));
                    }
                    else
                    {
                        GotoBrotherState((int)EntityStateDefine.Wait);
                    }
                }
            }
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            base.OnKeyDown(input);

            // parryFree comes from the base state; pressing Parry while it is set cancels the
            // reaction into ParryFreeNotHit.
            if (parryFree && (int) InputKeyDefine.Parry == (int) input)
            {
                GotoBrotherState((int) EntityStateDefine.ParryFreeNotHit);
            }
        }

        public override void OnAnimateEnd(string strName)
        {
            // curStep is cleared at begin, so an animation end normally counts as the end of this
            // reaction. Zeroing Vel lets the next OnUpdate take the exit branch.
            if (curStep == null || curStep.Equals("Back_01"))
            {
                //Select status by moving or stopping
                isAmimateEnd = true;
                Parent.Transform.Vel = LSVector.Zero;
            }
        }

        #region recover            --------------

        //Stop it for T frame, slow it for S frame, and reapply its velocity    If frequency is (-1), do not change animation frequency
        private void UpdateBackRecover()
        {
            // The handler is attached before SlowDown is called so OnStuckFinished sees the end of
            // this slowdown. Clearing isRecover keeps the handler from being added again on later
            // frames.
            if (backRecover.isRecover)
            {
                Parent.Behavior.OnStuckFinished += OnStuckFinished;
                Parent.Behavior.SlowDown(backRecover.slowDownTime, backRecover.slowDownMut);

                backRecover.isRecover = false;
            }
        }

        private void StartBackRecover(int time, int mut, int f)
        {
           // Arms the recover with the stop time, slowdown multiplier and animation frequency;
           // nothing happens until the velocity reaches zero.
           backRecover.getValues(true, time, mut, f);

        }

        private void StopBackRecover()
        {
            // Disarms the recover with zero time and multiplier.
            backRecover.getValues(false, 0, 0, -1);
        }

        private void OnStuckFinished()
        {
            // Any non-negative frequency, 0 included, is applied to the time-scale speed tag once
            // the stuck period ends; base OnStateEnd clears that tag.
            if(backRecover.frequency >= 0)
                Parent.Model.ModifyAnimSpeed((int)Define.AnimSpeedTag.Tag_TimeSacle, backRecover.frequency);
        }

        private void KeepSlowDown()
        {
            // Attacks whose physics effect turns off m_bKeepSlowDown make this state ignore the
            // freeze message.
            if (m_bIsNeedSlowDown == false)
            {
                return;
            }

            m_bSlowDown = true;
            // Speed 0 holds the animation still under its own tag, so OnUpdate can later clear
            // just this tag.
            Parent.Model.ModifyAnimSpeed((int)Define.AnimSpeedTag.Tag_KeepSlowDown, 0);
        }
        #endregion

        // 被格挡
        private void OnBeAttackToBlock(bool rightBlock)
        {
            // Every branch yields the opposite of the current facing: facing right gives false and
            // facing left gives true, whatever rightBlock is.
            bool bIsFaceRight = false;
            if (rightBlock && Parent.Transform.FaceRight)  //角色朝右 被伤害人伤害方向为左
            {
                bIsFaceRight = false;
            } else if (rightBlock && !Parent.Transform.FaceRight)
            {
                bIsFaceRight = true;
            }else if (!rightBlock && Parent.Transform.FaceRight)
            {
                bIsFaceRight = false;
            }
            else if (!rightBlock && !Parent.Transform.FaceRight)
            {
                bIsFaceRight = true;
            }

            Parent.Behavior.SetReboundActing("land_to_air_01", bIsFaceRight);
        }

        public override void Overwrite(LSState other)
        {
            // Skipped when this instance has already been overwritten in the current pass.
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityStateBeAttack_NotHitFly)
            {
                var typed_other = other as LSEntityStateBeAttack_NotHitFly;
                // This state's own fields are copied before the base copies the shared hit record.
                isAmimateEnd = typed_other.isAmimateEnd;
                m_bSlowDown = typed_other.m_bSlowDown;
                m_bIsNeedSlowDown = typed_other.m_bIsNeedSlowDown;
                backRecover = backRecover.Overwrite(typed_other.backRecover);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
