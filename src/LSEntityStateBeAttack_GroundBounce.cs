/*
 * Runs the bounce-off-the-ground reaction. OnStateBegin reads the hit and an optional bounce count
 * or attacker data from the parameter array, launches the first bounce, slows the animation and
 * may grant lay protection. Each bounce rises with the hit's up gravity, and OnUpdate swaps to the
 * down gravity when vertical velocity crosses zero. Every DropOnGround message bounces again while
 * the rebound count is below the maximum, or else plays the lying clip Bounce_03. When that clip
 * ends, the state hands over through Behavior.DoLayCommon, either at once or after the current
 * acting ends. Per-hit values live in data.GroundBounceData and data.CurStep, not in fields of
 * this class.
 */
using DeepCopy;
using GameData;
using libLockstep;
using System;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityStateBeAttack_GroundBounce : LSEntityState_BaseBeAttack
    {
        public LSEntityStateBeAttack_GroundBounce() { }
        public LSEntityStateBeAttack_GroundBounce(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        { }

        #region override

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int)EntityMessage.EntityCommand_DropOnGround, OnDropOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // Cleared so the first PlayBehitActingAnim call is not rejected as a repeat of a clip
            // from an earlier hit.
            data.CurStep = null;

            if (parameter == null || parameter.Length == 0)
            {
                GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                return;
            }

            data.GroundBounceData.Reset();

            // 攻击动作参数
            BeHitEntityActing curActing = null;
            if (parameter.Length >= 1)
            {
                // A string in the first slot takes the current hit acting from Behavior instead of
                // casting the slot.
                if (parameter[0].GetType() == typeof(string))
                    curActing = Behavior.GetCurHitActing();
                else
                    curActing = (BeHitEntityActing)parameter[0];

                if (curActing == null)
                {
                    GotoBrotherState((int)EntityStateType.Behavior_BeatEmpty);
                    return;
                }
            }

            if (parameter.Length >= 2)
            {
                // The second slot is overloaded: an int is the maximum bounce count, and anything
                // else is cast to a long attacker id.
                if (parameter[1].GetType() == typeof(int))
                {
                    data.GroundBounceData.m_nMaxBounceCount = (int)parameter[1];
                }
                else
                {
                    //攻击者ID
                    data.AttackerNetID = (long)parameter[1];
                    data.AttackerOwnerNetID = data.AttackerNetID;
                }
            }

            //攻击者ID,倒下去的方向
            if (parameter.Length >= 4)
            {
                // The order of slots 2 and 3 tells which layout is used: (attacker id, hitBack) or
                // (hitBack, owner id); a hit passes the owner id only when the attacker has one (five
                // entries, as the other reactions read it), else slot 3 is the damage data.
                if (parameter[2].GetType() == typeof(long))
                {
                    data.AttackerNetID = (long)parameter[2];
                    data.AttackerOwnerNetID = data.AttackerNetID;
                    hitBack = (bool)parameter[3];
                }
                else if (parameter[2].GetType() == typeof(bool))
                {
                    hitBack = (bool)parameter[2];
                    if (parameter.Length == 5)
                        data.AttackerOwnerNetID = (long)parameter[3];
                }
            }

            // 让他离开地面滑动轨迹，飞在空中
            BounceUp();
            // Slow frames and animation scale come from the same hit data that the launch used.
            Behavior.SlowDown(curActing.beHitActingData.m_nSlowFrame, curActing.beHitActingData.m_nAnimScale);
            Behavior.InBounce = true;
            // The cast applies to the product before the division by 1000. For example, a bounce
            // time of 600 and a ratio of 500 give 300000 / 1000 = 300 update ticks of slowed
            // animation, counted in OnUpdate.
            data.GroundBounceData.m_nKeepSlowDownTime = (int)(Parent.Attribute.GetAttr(AttrID.Attr_Bounce_Time) * curActing.beHitActingData.m_nBounceSlowDownRatio) / 1000;
            data.GroundBounceData.m_nLastTime = 0;
            data.GroundBounceData.m_bSlowDown = true;
            // Protection from this hit applies only when the entity has lay protection, and
            // OnStateEnd clears it.
            if (Parent.Attribute.LayProtect)
            {
                Parent.CountProtectComp.SetBrokeProtect(false);
                Parent.CountProtectComp.SetProtectTime(curActing.beHitActingData.m_nBounceProtectTime, false);
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            // Resets each flag the bounce set, so leaving mid-bounce does not leave the entity
            // protected, lying, open to ground attacks or with a changed animation speed.
            Parent.CountProtectComp.SetProtect(false);
            Behavior.InBounce = false;
            Behavior.InLay = false;
            Parent.CountProtectComp.SetCanBeAttackByGroundAttackingTime(0);

            if (Parent.Model != null)
                Parent.Model.ClearAnimSpeed(1);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // 在弹起阶段，速度快减到update之前就会被重置为0，要保存上一帧参数
            if (data.GroundBounceData.m_bCheckTop && !Behavior.InLay)
            {
                // Compares against the velocity stored at the end of the previous tick. A y going
                // from 5 to -3, or from 5 to 0, triggers BounceDown.
                if (data.GroundBounceData.m_lastVel.y >= 0 && Parent.Transform.Vel.y <= 0)
                    BounceDown();
            }

            if (data.GroundBounceData.m_bFix)
            {
                --data.GroundBounceData.m_fFixBegin;
                if (data.GroundBounceData.m_fFixBegin >= data.GroundBounceData.m_fAutoFixTime)
                {
                    PlayBehitActingAnim("Bounce_03", false, hitBack);
                    data.GroundBounceData.m_fFixBegin = 0;
                    data.GroundBounceData.m_bFix = false;
                }
            }

            // Counts ticks from zero. With a keep time of 300, animation speed is restored on the
            // 300th tick.
            if (data.GroundBounceData.m_bSlowDown)
            {
                data.GroundBounceData.m_nLastTime++;
                if (data.GroundBounceData.m_nLastTime >= data.GroundBounceData.m_nKeepSlowDownTime)
                {
                    if (Parent.Model != null)
                        Parent.Model.ClearAnimSpeed(1);

                    data.GroundBounceData.m_bSlowDown = false;
                }
            }
            // Stored last, so the next tick's apex test sees this tick's final velocity.
            data.GroundBounceData.m_lastVel = Parent.Transform.Vel;
        }

        public override void OnAnimateEnd(string strName)
        {
            // 倒地起来动作播放完成
            if (data.CurStep != null)
            {
                if (data.CurStep.Equals("Bounce_03"))
                {
                    // If the current acting is still running, lay starts now. Otherwise
                    // bIsActingEnd is set and OnActingNormalEnd starts the lay.
                    if (!Parent.BehaviorData.CurActing.bIsActingEnd)
                    {
                        Behavior.DoLayCommon(data.AttackerOwnerNetID, hitBack);
                    }
                    else
                    {
                        bIsActingEnd = true;
                    }
                }
            }
        }
        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            if (bIsActingEnd)
            {
                Behavior.DoLayCommon(data.AttackerOwnerNetID, hitBack);
            }
        }
        #endregion

        /// <summary>
        /// 是否还可以弹起
        /// </summary>
        private bool CanBounce()
        {
            // Compared with a count that BounceUp has already incremented. Starting from 0 with a
            // maximum of 2, the launch in OnStateBegin and one landing bounce happen, and the next
            // landing plays Bounce_03.
            return data.GroundBounceData.m_nReboundCount < data.GroundBounceData.m_nMaxBounceCount;
        }

        /// <summary>
        /// 往上弹
        /// </summary>
        private void BounceUp()
        {
            BeHitEntityActing curActing = Behavior.GetCurHitActing();
            LSVector tmpvec = Parent.Transform.Vel;

            // Only y is replaced, so horizontal speed carries over. For example, m_nSpeedY 30 at a
            // frame rate of 30 gives 30 * 10000 / 30 = 10000.
            tmpvec.y = curActing.beHitActingData.m_nSpeedY * 10000 / Config.FRAME_RATE;
            Parent.Transform.StartJump((int)tmpvec.y, 0);

            // A value of 0 in the hit data means the default gravity, and BounceDown uses the same
            // rule for the down scale.
            Parent.Transform.SetGravity(curActing.beHitActingData.m_nGravityScaleUp == 0 ? LSDefine.GravityDef : curActing.beHitActingData.m_nGravityScaleUp);
            Parent.Transform.Vel = tmpvec;
            data.GroundBounceData.m_nReboundCount++;

            PlayBehitActingAnim("Bounce_01", false, hitBack);

            data.GroundBounceData.m_bCheckTop = true;
            data.GroundBounceData.m_bFix = false;
        }

        /// <summary>
        /// Returns false without playing when strActing already equals data.CurStep, unless
        /// bIgnorSames is true. Otherwise it records strActing as the current step and plays it
        /// with the current hit acting.
        /// </summary>
        protected override bool PlayBehitActingAnim(string strActing, bool bIgnorSames = false, bool hitBack = false)
        {
            if (!bIgnorSames)
            {
                if (strActing.Equals(data.CurStep))
                    return false;
            }
            data.CurStep = strActing;

            PlayBehitActingAnim(strActing, false, hitBack);
            BeHitEntityActing curActing = Behavior.GetCurHitActing();
            Parent.Behavior.PlayActingAnim(strActing, curActing);
            return true;
        }

        /// <summary>
        /// 往下掉
        /// </summary>
        private void BounceDown()
        {
            BeHitEntityActing curActing = Behavior.GetCurHitActing();
            Parent.Transform.SetGravity(curActing.beHitActingData.m_nGravityScaleDown == 0 ? LSDefine.GravityDef : curActing.beHitActingData.m_nGravityScaleDown);
            PlayBehitActingAnim("Bounce_02", false, hitBack);
            data.GroundBounceData.m_bCheckTop = false;
            // Turns on the m_bFix branch in OnUpdate, with its counter starting at 0.
            data.GroundBounceData.m_bFix = true;
            data.GroundBounceData.m_fFixBegin = 0;
        }

        /// <summary>
        /// 落地
        /// </summary>
        public void OnDropOnGround()
        {
            // Landing sound and camera shake play on every landing, whether or not another bounce
            // follows. The shake uses the second list entry, so it needs at least two entries.
            EntityTempData tpldata = DataLayer.Instance.entityTempData;
            global::GameData.EntityTplData tplinfo = tpldata.GetEntityTempByID(Parent.TemplateID);

            Parent.Audio.PlayActionAudio(tplinfo.strDropOnGroundSoundID);
            if (tplinfo.listFallShakeCamera != null && tplinfo.listFallShakeCamera.Count > 1)
            {
                LSSingleton<CameraManager>.Instance.ShakeCamera(tplinfo.listFallShakeCamera[1]);
            }

            if (CanBounce())
            {
                BeHitEntityActing curActing = Behavior.GetCurHitActing();
                // 继续弹
                BounceUp();
                Behavior.SlowDown(curActing.beHitActingData.m_nSlowFrame, curActing.beHitActingData.m_nAnimScale);
            }
            else
            {
                // 播放躺着动作
                PlayBehitActingAnim("Bounce_03", false, hitBack);

                // InLay true and InBounce false mark the entity as lying. OnAnimateEnd moves on
                // when Bounce_03 finishes.
                Behavior.InLay = true;
                Behavior.InBounce = false;
            }
        }

        /// <summary>
        /// This class declares no fields, so only base.Overwrite and Overwrite_Custom take effect
        /// after the guard.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            if (other as LSEntityStateBeAttack_GroundBounce != null)
            {
                LSEntityStateBeAttack_GroundBounce otherState = other as LSEntityStateBeAttack_GroundBounce;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
