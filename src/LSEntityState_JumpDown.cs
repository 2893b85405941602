/*
 * Jump state driven by the Jump acting's five segments, Act1 to Act5, which are mapped from symbol
 * names to animation ids. Entry resets the jump flags, builds that map and plays Act1, or
 * continues from the current segment when already airborne. OnAnimateEnd launches the jump when
 * Act1 ends on the ground. OnUpdate switches to Act3 at the apex and to Act4 for a forced fall
 * once Act3 has ended. The ground message plays Act5, whose end returns the entity to PoseIdle.
 * DirectInput steers horizontally while bCanMoveXZ is set and can cut to Run when runFree is set.
 */
using System;
using System.Collections.Generic;
using GameData;
using static GameData.XplActTemplate;
using libLockstep;

namespace BattleLogic
{
	/// <summary>
	/// 跳下状态
	/// </summary>

    [DeepCopy.Snapshot]
	public class LSEntityState_JumpDown : LSEntityState
	{
		private StructActTemplate acting;
        private LSEntityStateType lastStateID;            //进入跳跃状态之前的最后一个状态
        private object[] paramObj;      //跳跃相关参数

        /// <summary>
        /// Maps each segment symbol name, such as Act1, to its animation id. It is filled in
        /// ExcuteStartJump, so PlayAct with an unknown symbol throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> dictActing;
        private string curEleAct;
        private string curAct;
        /// <summary>
        /// Velocity from the previous update; a positive y last frame followed by a non-positive y
        /// now marks the apex.
        /// </summary>
        private LSVector lastVel = LSVector.Zero;
        private LSVector vecVelBeforJump = LSVector.Zero;
        protected LSVector vecTemp = LSVector.Zero;
        private bool bCanMoveXZ = true; 
        private bool bFall = false;//是否启动2段跳下落
        private bool bNewBieJump = false;//是否新手引导跳
        /// <summary>
        /// Set once ExcuteStartJump has found an acting; it decides whether landing plays Act5 or
        /// restarts the jump setup.
        /// </summary>
        private bool StartState = false;
        public LSEntityState_JumpDown() { }

        public LSEntityState_JumpDown(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {}

        protected override void OnStateInit()
        {
            // Only the ground-landing message is registered, once at init.
            base.RegisterMsg((int)LSMsgID.MsgEnterOnGround, OnPlayerOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // Kept for OnAnimateEnd, which reads slots 0 to 2 as launch direction components.
            paramObj = parameter;
            ExcuteStartJump();
            // Without a "Jump" acting there is nothing to play: the step ends here, and the leave that runs it is
            // told it is done as at the dive's end.
            if (acting == null)
            {
                Parent.ProcessMsg(BuffMsg.msg_ReadyToDie, MsgDispatchDir.DispatchSelf);
                return;
            }
            //初始动作判定
            //二段跳中；过渡动作的打断（空中状态的触发）
            if (Parent.Transform.InAir)
            {
                // Airborne entry keeps the current acting's symbol so the matching animation end
                // is recognised; only Act5 is restarted from Act1. The current symbol must be in
                // the map, or the lookup throws.
                curAct = Parent.Behavior.BehaviorData.CurActing.CurSymbolName;
                curEleAct = dictActing[curAct];
                if (curAct == "Act5") PlayAct("Act1");
            }
            else PlayAct("Act1");
        }

        private void PlayAct(string strAct)
        {
            // curAct and curEleAct are updated together so OnAnimateEnd can match the animation id
            // that ends.
            curAct = strAct;
            curEleAct = dictActing[curAct];
            Behavior.PlayActiveActingAnim(strAct, acting);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Restores default gravity, since the launch and the forced fall both change it.
            Parent.Transform.SetGravity(LSDefine.GravityDef);
            
            //结束时判定,对技能再释放的各种限制
            runFree = false;
            ackFree = false;
            parryFree = false;
            paramObj = null;
        }

		protected override void OnUpdate()
		{
            // Apex check: for example, lastVel.y of 5 followed by Vel.y of -2 triggers Act3 once,
            // turns air stay on and puts gravity back to default.
            if (Parent.Transform.InAir && Parent.Transform.Vel.y <= 0 && lastVel.y > 0)
            {
                PlayAct("Act3");
                Parent.Transform.SetAirStay(true);
                Parent.Transform.SetGravity(LSDefine.GravityDef);
            }
            // Runs after Act3 has ended (bFall) and once air stay is off. It sets the downward
            // speed to the GravityV attribute, switches to SecondJumpGravity and plays Act4, and
            // it clears bFall so it fires only once.
            if (Parent.Transform.InAir && !Parent.Transform.AirStay && bFall)//启动2段跳落体
            {
                Parent.Transform.EnableAirLock = true;
                Parent.Transform.EnableGroundBlock = false;
                LSVector vect = Parent.Transform.Vel;
                vect.y = -Parent.Attribute.GetAttr(GameData.AttrID.GravityV);
                Parent.Transform.Vel = vect;
                Parent.Transform.SetGravity((int)Parent.Attribute.GetAttr(GameData.AttrID.SecondJumpGravity));
                bFall = false;
                PlayAct("Act4");
            }
            // The dive falls through the ground (air lock on); once out of sight, as the sink exit, the
            // leave that runs this step is told it is done (it turns the air lock and ground block back).
            if (Parent.Transform.EnableAirLock && Parent.Transform.Pos.y < -2000)
                Parent.ProcessMsg(BuffMsg.msg_ReadyToDie, MsgDispatchDir.DispatchSelf);
            // Stored last so the next update compares against this frame's velocity.
            lastVel = Parent.Transform.Vel;
		}
        //将输入作用到速度上,玩家输入比较强烈，将速度的1/2作为输入，并且设置了朝向
        private void AddDirInput(LSVector dir)
        {
            // Horizontal speed is half of run speed and y keeps its current value; for example,
            // dir.x 10000 with RunSpeed.x 6000 gives 10000*6000/10000/2 = 3000.
            vecTemp = Parent.Transform.Vel;
            vecTemp.x = dir.x * Parent.Attribute.RunSpeed.x / 10000 / 2;
            vecTemp.z = dir.z * Parent.Attribute.RunSpeed.z / 10000 / 2;
            Parent.Transform.SetVelAndDir(vecTemp);
        }

        public override void DirectInput(LSVector dir, bool bIsRun)
        {
            // Input is ignored while a skill switch is in progress.
            if (Parent.SwitchBrother != null && Parent.SwitchBrother.m_bInSkillSwitch)
            {
                return;
            }
            if (bCanMoveXZ)
            {
                vecTemp = Parent.Transform.Vel;
                // Air steering scales run speed by m_nJumpDeltaXZRatio per thousand; for example,
                // a ratio of 500 with dir.x 10000 and RunSpeed.x 6000 gives
                // 10000*6000*500/1000/10000 = 3000.
                vecTemp.x = dir.x * Parent.Attribute.RunSpeed.x * GameData.DataLayer.Instance.gameConfigData.m_nJumpDeltaXZRatio / 1000 / 10000;
                vecTemp.z = dir.z * Parent.Attribute.RunSpeed.z * GameData.DataLayer.Instance.gameConfigData.m_nJumpDeltaXZRatio / 1000 / 10000;
                Parent.Transform.SetVelAndDir(vecTemp);
            }
            //跳跃中进入跑步，额外处理
            if (runFree && dir != LSVector.Zero)
            {
                GotoBrotherState(EntityStateType.Run, new object[] { dir });
            }
        }

        public override void OnAnimateEnd(string animName)
        {
            // Only the end of the current segment's animation counts; ends of other animations are
            // ignored.
            if (animName.Equals(curEleAct))
            {
                if (curAct.Equals("Act1"))
                {
                    // Act1 ending on the ground launches the jump: vertical speed drops to a
                    // third, Act2 plays, the jump starts with GravityVelStart and FirstJumpGravity
                    // applies.
                    if (!Parent.Transform.InAir)
                    {
                        //一段跳的起跳之前
                        vecVelBeforJump = Parent.Transform.Vel;
                        vecVelBeforJump.y /= 3;
                        Parent.Transform.Vel = vecVelBeforJump;
                        PlayAct("Act2");
                        long num = Parent.Attribute.GetAttr(AttrID.GravityVelStart);
                        // For the newbie jump the start speed is paramObj[1] divided by the frame
                        // rate.
                        if (bNewBieJump && paramObj[1] is long) num = ((long)paramObj[1]) / LSDefine.LS_FRAME_RATE;
                        Parent.Transform.StartJump((int)num);
                        Parent.Transform.SetGravity((int)Parent.Attribute.GetAttr(AttrID.FirstJumpGravity));
                        // Three or more parameters give a launch direction, applied at half run
                        // speed; each must be a boxed long, or the cast throws.
                        if (paramObj != null && paramObj.Length >= 3)
                        {
                            AddDirInput(new LSVector((long)paramObj[0], (long)paramObj[1], (long)paramObj[2]));
                        }
                    }
                }
                else if (curAct.Equals("Act3"))
                {
                    // Act3 ending arms the forced fall that OnUpdate performs.
                    bFall = true;
                }
                else if (curAct.Equals("Act5"))
                {
                    // curAct is cleared so no later animation end takes the Act5 branch again.
                    curAct = "";
                    GotoBrotherState(EntityStateType.PoseIdle);
                }
            }
        }

        private void ExcuteStartJump()
        {
            bCanMoveXZ = false;
            preJump = false;
            bNewBieJump = false;
            // The parent's previous child state is recorded before anything else changes.
            lastStateID = GetParent().GetLastChildStateID();
            // Without a Jump acting the state leaves for PoseIdle before any jump data is built.
            acting = BehaviorData.GetActiveActing("Jump");
            if (acting == null)
            {
                GotoBrotherState(EntityStateType.PoseIdle);
                return;
            }
            dictActing = new Dictionary<string, string>();
            foreach (var item in acting.m_oFrameDatas)
            {
                // Frames without animation data are skipped; a symbol name that appears twice
                // makes Dictionary.Add throw.
                if (item.m_oAnimationData != null)
                    dictActing.Add(item.m_oAnimationData.m_strSymbolName, item.m_oAnimationData.m_strAnimationId);
            }
            lastVel = LSVector.Zero;
            StartState = true;
            // The shadow is switched off when the jump is set up.
            Parent.ShadowComp.SetRender(false);
            jumpAckFree = false;
            bFall = false;
        }

        public void OnPlayerOnGround()
        {
            // Landing after a started jump plays Act5 and stops all motion; otherwise the jump is
            // set up now.
            if (StartState)
            {
                PlayAct("Act5");
                Parent.Transform.Vel = LSVector.Zero;
            }
            else
            {
                ExcuteStartJump();
            }
        }

		//覆盖执行
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_JumpDown)
			{
                LSEntityState_JumpDown o = other as LSEntityState_JumpDown;
                acting = o.acting;
                lastVel = lastVel.Overwrite(o.lastVel);
                vecVelBeforJump = vecVelBeforJump.Overwrite(o.vecVelBeforJump);
                vecTemp = vecTemp.Overwrite(o.vecTemp);
                bCanMoveXZ = o.bCanMoveXZ;
                lastStateID = o.lastStateID;
                // paramObj and dictActing are copied into reused containers, which are reallocated
                // only when missing or when the array length differs.
                if (o.paramObj == null)
                {
                    paramObj = null;
                }
                else
                {
                    if (paramObj == null || paramObj.Length != o.paramObj.Length) paramObj = new object[o.paramObj.Length];
                    paramObj.Overwrite(o.paramObj);
                }
                if (o.dictActing == null)
                {
                    dictActing = null;
                }
                else
                {
                    if (dictActing == null) dictActing = new Dictionary<string, string>();
                    dictActing.Overwrite(o.dictActing);
                }
                curEleAct = o.curEleAct;
                curAct = o.curAct;
                bFall = o.bFall;
                bNewBieJump = o.bNewBieJump;
                StartState = o.StartState;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
		}
	}
}
