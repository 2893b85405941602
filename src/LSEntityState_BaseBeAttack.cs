/*
 * Base for the hit-reaction states: it holds the entity's BehaviorData_BeAttack record, sets
 * BeHitState from begin to end, and turns a hit acting's settings into knockback velocity, jump
 * and gravity through DoActBegin. Subclasses call base.OnStateBegin first, which resets the
 * record, then parse their parameters into it and call DoActBegin. OnUpdate hovers the entity at
 * the apex of an airborne hit. OnStateEnd restores gravity, air stay and animation speed, and
 * records combo time.
 */
using System;
using DeepCopy;
using GameData;
using static GameData.XplCommon;
using static libLockstep.Config;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityState_BaseBeAttack : LSEntityState
    {
        private BehaviorData_BeAttack m_data;


        /// <summary>
        /// Fetched from the entity's behavior data on first use and cached, so every read in a
        /// state goes to one record; Overwrite replaces the cached object.
        /// </summary>
        protected BehaviorData_BeAttack data
        {
            get
            {
                if (m_data == null)
                    m_data = Parent.BehaviorData.GetBehaviorData<BehaviorData_BeAttack>((int)EM_BehaviorData.BehaviorData_BeAttack);
                return m_data;
            }
        }

        public LSEntityState_BaseBeAttack() { }

        public LSEntityState_BaseBeAttack(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg<InputKeyDefine>((int) MsgType.KEY_DOWN, OnKeyDown);
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            base.OnKeyDown(input);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // Reset clears the previous hit before subclasses write attacker ids and throw data.
            data.Reset();
            Behavior.BeHitState = true;

            // Only entities with Kind 0 track combo time; this start frame pairs with the frame
            // count taken in OnStateEnd.
            if (Parent.Kind == 0)
            {
                data.CurStateStartFrame = Parent.EntityWorld.GetFrameIndex();
            }
            hitBack = false;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            Behavior.StopAnimAcc();
            Parent.Behavior.StopSlowDown();

            Behavior.BeHitState = false;

            Parent.Transform.SetGravity(LSDefine.GravityDef);
            Parent.Transform.SetAirStay(false, false);

            if (Parent.Model != null)
                Parent.Model.ClearAnimSpeed((int)Define.AnimSpeedTag.Tag_TimeSacle);

            if (Parent.Kind == 0)
            {
                // Example: a state that began at frame 100 and ends at frame 145 records 45 frames
                // of being hit.
                int nFrame = Parent.EntityWorld.GetFrameIndex() - data.CurStateStartFrame;
                Parent.EntityWorld.MatchFightRecord.AddBeAttackInComboTime(Parent.PlayerGUID, nFrame);;
            }
        }

        protected override void OnUpdate()
        {
            if (Parent.Transform.InAir)
            {
                //处理滞空动画发起位移
                BeHitEntityActing curHitActing = Behavior.GetCurHitActing();
                if (curHitActing != null)
                {
                    // Apex detection: the previous frame was rising and this one is falling, so
                    // the hover starts. VecLastVel is updated only while the entity is airborne
                    // with a hit acting.
                    if (Parent.Transform.Vel.y < 0 && data.VecLastVel.y > 0)
                    {
                        Parent.Transform.SetAirStay(true, true);
                    }
                    data.VecLastVel = Parent.Transform.Vel;
                }
            }
        }

        protected void DoActBegin(XplCommon.BeHitData act,LSDamageData damageData)
        {
            if (act == null) return;

            Parent.Transform.AirStayTime = act.m_nAirStayTime;

            // With m_bnotSlide set, only the air stay time is applied: no velocity, jump or
            // gravity change.
            if (!act.m_bnotSlide)
            {

                // The push ratio is in ten-thousandths, with 10000 meaning a full push. It falls
                // with the horizontal distance from the attacker's recorded position, using the
                // acting's decrease ratio, or the damage data's when the acting's is not above
                // EPSINON.
                int nPushPowerRatio = 10000;
                LSEntity attacker = Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(data.AttackerOwnerNetID, true);
                if (attacker != null)
                {
                    if (damageData.sPhysData!=null)
                    {
                        int  PushPowerDefault = 0;
                        if (act.m_nPushPowerX_DecreaseRatio>GlobleDefine.EPSINON)
                        {
                            PushPowerDefault = act.m_nPushPowerX_DecreaseRatio;
                        }else {
                            PushPowerDefault = damageData.sPhysData.m_nPushPowerX_DecreaseRatio;
                        }
                        //计算减少推力系数
                        if ( PushPowerDefault  > GlobleDefine.EPSINON)
                        {
                            
                            int nOffSetX = LMathf.Abs((int) (Parent.Transform.Pos.x - damageData.nAttackerPosX));
                            // Example: a decrease ratio of 2000 at a distance of 30000 gives 10000
                            // - 2000*30000/10000 = 4000, a 40% push; a distance of 60000 gives
                            // -2000, clamped to 0.
                            nPushPowerRatio = 10000 - PushPowerDefault * nOffSetX / 10000;
                            nPushPowerRatio = nPushPowerRatio <= 0 ? 0 : nPushPowerRatio;
                        }
                    }
                }

                long nSpeedX = act.m_nSpeedX;
                long nSpeedY = act.m_nSpeedY * 10000;  
                LSVector curVel = Parent.Transform.Vel;
                // With hitBack the push goes away from the facing direction, otherwise toward it.
                // Example: speed 6, FRAME_RATE 30 and ratio 4000 give 6*10000/30 = 2000, times
                // 4000 and then divided by 10000 gives 800; a hit-back while facing right makes it
                // -800.
                if (hitBack)
                    curVel.x = Parent.Transform.FaceRight ?
                        -nSpeedX * 10000/FRAME_RATE * nPushPowerRatio : nSpeedX * 10000/FRAME_RATE * nPushPowerRatio;
                else
                    curVel.x = Parent.Transform.FaceRight ?
                        nSpeedX * 10000/FRAME_RATE * nPushPowerRatio : -nSpeedX * 10000/FRAME_RATE * nPushPowerRatio ;
                curVel.x = curVel.x/10000;
				Parent.Transform.Vel = curVel;
                //vertical vel
                long vecSpeedY = nSpeedY/FRAME_RATE;
                long airDrag = act.m_nInAirDrag * 10000 / (FRAME_RATE);
                // Entities with the NotHitFly attribute keep their horizontal push but get no
                // vertical change.
                if (!Parent.Attribute.NotHitFly)
                {
                    // A dizzy hit on the ground with no upward speed still gets a jump of 1, so
                    // the entity leaves the ground.
                    if (StateID ==  (int)EntityStateDefine.BeDizzy && vecSpeedY <= 0 && !Parent.Transform.InAir)
                    {
                        Parent.Transform.StartJump(1, airDrag);
                    }
                    else
                    {
                        // A positive vertical speed starts a jump; a zero or downward speed only
                        // sets the air speed.
                        if (vecSpeedY > 0)
                            Parent.Transform.StartJump(vecSpeedY, airDrag);
                        else
                            Parent.Transform.SetAirSpeed(vecSpeedY, airDrag);
                    }
                }

                // A gravity scale of 0 in the settings means the default gravity.
                Parent.Transform.SetGravity(act.m_nGravityScaleUp == 0? LSDefine.GravityDef : act.m_nGravityScaleUp);

                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, string.Format("act:{0} actSpeedX:{1} actSpeedY:{2} pos: {3}", act.m_strActingName, nSpeedX, nSpeedY, Parent.Transform.Pos.ToString()));
                }
            }
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if(other is LSEntityState_BaseBeAttack)
            {
                var typed_other = other as LSEntityState_BaseBeAttack;
                if(typed_other.m_data == null) {
                    m_data = null;
                }else{
                    if(m_data == null) m_data = new BehaviorData_BeAttack();
                    m_data.Overwrite(typed_other.m_data);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
