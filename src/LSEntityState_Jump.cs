/*
 * Drives a jump through acting symbols: Act1 for take-off, Act2 at launch, Act3 at the apex, Act4
 * for a forced fast fall and Act5 on landing, after which the state returns to Idle. OnStateBegin
 * picks the acting and mode from the parameter count and the entity's movement. It also caches
 * each symbol's animation id so OnAnimateEnd can tell which stage just finished. OnUpdate compares
 * vertical velocity with the previous frame to find the apex and the near-ground point. It also
 * fires a jump attack queued by OnKeyDown while the air-attack window is open. Overwrite copies
 * the own fields for snapshot restore.
 */
namespace BattleLogic
{
    using System;
    using System.Collections.Generic;
    using DeepCopy;
    using GameData;
    [Snapshot]
    public class LSEntityState_Jump : LSEntityState
    {
        #region State Field
        XplActTemplate.StructActTemplate acting;//注意拷贝，parent不需要拷贝
        /// <summary>
        /// State id of the sibling state active before the jump; Move and Dash make a moving start
        /// a running jump.
        /// </summary>
        GameData.LSEntityStateType lastStateID;
        /// <summary>
        /// Entry parameters. Four items mark a guided jump, whose item 1, when a long, replaces
        /// JumpForce after division by LS_FRAME_RATE. One item forces a forward pre-jump. Items 0
        /// to 2 can also give a fixed launch direction.
        /// </summary>
        object[] paramObj; //注意拷贝
        /// <summary>
        /// Maps each symbol name to the animation id of the current acting; rebuilt on each entry
        /// that finds an acting.
        /// </summary>
        Dictionary<string, string> dictActing;
        /// <summary>
        /// Animation id of the stage last started by PlayAct. OnAnimateEnd advances only when the
        /// finished animation matches it, apart from the Act5 landing check.
        /// </summary>
        string curEleAct;
        string curAct;

        /// <summary>
        /// Becomes true on the first update, so the near-ground check that closes the air-attack
        /// window cannot run before the jump has had an update.
        /// </summary>
        bool bCanAckFree = false;
        int ackFreeV = 0;

        /// <summary>
        /// Jump attack queued by OnKeyDown and fired in OnUpdate once jumpAckFree opens; cleared on
        /// entry, when fired and when the state ends.
        /// </summary>
        bool _bPre_JumpAttack = false;
        private bool bPre_JumpAttack
        {
            get { return _bPre_JumpAttack; }
            set
            {
                _bPre_JumpAttack = value;
            }
        }
        /// <summary>
        /// Set once the queued jump attack has fired, after which later keys no longer queue
        /// another during this jump.
        /// </summary>
        bool bActive = false;

        /// <summary>
        /// Velocity at the end of the previous update, compared with the current one to detect the
        /// apex and the descent.
        /// </summary>
        LSVector lastVel = LSVector.Zero;
        LSVector vecVelBeforJump = LSVector.Zero;
        protected LSVector vecTemp = LSVector.Zero;

        /// <summary>
        /// Lets direction input steer x and z in the air. It is set only for a standing jump at
        /// launch and turned off on landing.
        /// </summary>
        bool bCanMoveXZ = true;

		//若起跳时还有输入指令在执行，那么此时跳跃不可播放act1动作
		bool isStartInput = false;

        /// <summary>
        /// Set when the Act3 animation ends; the next airborne update without air stay then applies
        /// the fast fall and plays Act4.
        /// </summary>
        bool bFall = false;
        bool bIsRunJump = false;
        bool bNewBieJump = false;	//新手引导 自动跳跃
        #endregion

        #region State Action
        public LSEntityState_Jump() : base()
        {
        }
        public LSEntityState_Jump(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg<InputKeyDefine>((int)MsgType.KeyDown, OnKeyDown);
            RegisterMsg((int)MsgType.PlayerOnGround, OnPlayerOnGround);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

			isStartInput = false;

            paramObj = parameter;
            bCanMoveXZ = false;
            bIsRunJump = false;
            preJump = false;
            bNewBieJump = false;
            bPre_JumpAttack = false;
            // Read before the mode is chosen, because it decides whether a moving start is a
            // running jump.
            lastStateID = (GameData.LSEntityStateType)GetParent().GetLastChildStateID();
            if (paramObj != null && paramObj.Length == 4)
            {
                acting = BehaviorData.GetActiveActing("Jump");
                bNewBieJump = true;
            }
            //预起跳状态进入
            else if (paramObj != null && paramObj.Length == 1)
            {
                preJump = true;
                acting = BehaviorData.GetActiveActing("Jumpforward");
            }
            else
            {
                // A jump entered while the entrance's nested sub-state is FreezeTime is treated as
                // standing, even with horizontal velocity. Otherwise any non-zero x velocity makes
                // a pre-jump. From Move it is a running jump with the Jumpforward acting, from
                // Dash a running jump with the Jump acting, and from other states a plain
                // pre-jump.
                bool isConditionState = Parent.Behavior.StateEntrance.CurSubState != null
                    && Parent.Behavior.StateEntrance.CurSubState.CurSubState != null
                    && Parent.Behavior.StateEntrance.CurSubState.CurSubState.StateID ==
                    (int)GameData.LSEntityStateType.FreezeTime;

                if (Parent.Transform.Vel.x != 0 && !isConditionState)
                {
                    preJump = true;
                    if (lastStateID == LSEntityStateType.Dash)
                        bIsRunJump = true;

                    if (lastStateID == LSEntityStateType.Move)
                    {
                        bIsRunJump = true;
                        acting = BehaviorData.GetActiveActing("Jumpforward");
                    }
                    else
                    {
                        acting = BehaviorData.GetActiveActing("Jump");
                    }
                }
                else
                {
                    acting = BehaviorData.GetActiveActing("Jump");
                }
            }

            // Jumpforward may be absent, so Jump is tried as a fallback; with no Jump acting
            // either, the state goes straight to Idle.
            if (acting == null)
                acting = BehaviorData.GetActiveActing("Jump");
            if (acting == null)
            {
                GotoBrotherState((int)LSEntityStateType.Idle);
            }
            else
            {
                // 缓存(符号名,动作帧序列名)  避免了同一动作动画序列切换时的多次查找
                dictActing = new Dictionary<string, string>();
                // A symbol found in several frames keeps the animation id of the last such frame;
                // for example Act2 in frames with ids A then B maps to B.
                foreach(var v in acting.m_oFrameDatas)
                {
                    if(v.m_oAnimationData != null)
                    {
                        if(!dictActing.ContainsKey(v.m_oAnimationData.m_strSymbolName))
                        {
                            dictActing.Add(v.m_oAnimationData.m_strSymbolName, v.m_oAnimationData.m_strAnimationId);
                        }
                        else
                        {
                            dictActing[v.m_oAnimationData.m_strSymbolName] = v.m_oAnimationData.m_strAnimationId;
                        }
                    }
                }

                lastVel = LSVector.Zero;
                PlayAct("Act1");
                jumpAckFree = false;
                bActive = false;
                bCanAckFree = false;
                bFall = false;
                Behavior.DoBattleInputRecord((int)eBattleInputType.Jump);
            }
        }

        /// <summary>
        /// A symbol missing from the cache is ignored and leaves curAct and curEleAct unchanged, so
        /// the previous stage is still the one OnAnimateEnd waits for.
        /// </summary>
        private void PlayAct(string strAct)
        {
            if(!dictActing.ContainsKey(strAct))
                return;
            curAct = strAct;
            curEleAct = dictActing[curAct];
            Behavior.PlayActiveActingAnim(strAct, acting);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Restores the default gravity that launch, apex and fast fall may have changed, and
            // closes the free-run, air-attack and air-dodge windows.
            Parent.Transform.SetGravity(LSDefine.GravityDef);
            runFree = false;
            ackFree = false; //轻功攻击
            parryFree = false; //轻功闪避
            bPre_JumpAttack = false;

            if(Parent.IsCharacter)
            {
                long guid = Parent.PlayerGUID;
                Broadcast(DgMsgID.CharacterJumpFinish, guid);
            }
            else
            {
                Broadcast(DgMsgID.CharacterJumpFinish, Parent.BuddyID);
            }
            Parent.ProcessMsg((int)MsgType.LeaveJumpState);
        }

        protected override void OnUpdate()
        {
            if(!bCanAckFree)
            {
                bCanAckFree = true;
            }
            isStartInput = true;
            // Apex: the entity was rising on the previous update and is no longer rising now. For
            // example lastVel.y = 4 and Vel.y = -1 plays Act3, opens the air-attack window and
            // holds the entity in the air.
            if(Parent.Transform.InAir && Parent.Transform.Vel.y <= 0 && lastVel.y > 0)
            {
                PlayAct("Act3");
                jumpAckFree = true;
                Parent.Transform.SetAirStay(true, false);
                Parent.Transform.SetGravity(LSDefine.GravityDef);
            }

            // A queued attack fires as buttonJump2 on the first update where the window is open,
            // and bActive then blocks queuing another.
            if(bPre_JumpAttack && jumpAckFree)
            {
                bActive = true;
                bPre_JumpAttack = false;
                Parent.LsSkill.InputSkillKey(InputKeyDefine.buttonJump2, true);
            }

            // Falling within m_nDownJumpHeight of the ground closes the window, so a queued attack
            // is no longer fired that close to landing.
            if(bCanAckFree &&
                Math.Abs(Parent.Transform.Pos.y - Parent.Transform.GroundHeight) < DataLayer.Instance.gameConfigData.m_nDownJumpHeight &&
                lastVel.y < 0)
            {
                jumpAckFree = false;
            }

            // The fast fall replaces vertical velocity with LJumpAttackDownSpeed pointing down and
            // switches to its own gravity; clearing bFall makes it apply once.
            if(Parent.Transform.InAir && !Parent.Transform.AirStay && bFall)
            {
                LSVector vel = Parent.Transform.Vel;
                vel.y = -Parent.Attribute.GetAttr(AttrID.LJumpAttackDownSpeed);
                Parent.Transform.Vel = vel;
                Parent.Transform.SetGravity((int)Parent.Attribute.GetAttr(AttrID.LJumpAttackDownGravity));
                bFall = false;
                PlayAct("Act4");
            }
            // Stored last, so the next update compares against this frame's velocity.
            lastVel = Parent.Transform.Vel;
        }

        void AddDirInput()
        {
            // Speed comes from the attribute chosen by running, is negated when facing right, then
            // is multiplied by RunSpeed.x and halved. With v = 4, FaceRight and RunSpeed.x = 300
            // the x velocity is -4 × 300 / 2 = -600. The other components are kept.
            int v = bIsRunJump ? (int)Parent.Attribute.GetAttr(AttrID.RunJumpSpeedX) : (int)Parent.Attribute.GetAttr(AttrID.JumpSpeedX);
            v = Parent.Transform.FaceRight ? -v : v;
            vecTemp = Parent.Transform.Vel;
            vecTemp.x = v * Parent.Attribute.RunSpeed.x / 2;
            Parent.Transform.SetVelAndDir(vecTemp, true);
        }

        void AddDirInput(LSVector dir)
        {
            // dir is divided by 10000 and halved. dir.x = 10000 with RunSpeed.x = 600 gives 10000
            // × 600 / 10000 / 2 = 300, and the vertical velocity is kept.
            vecTemp = Parent.Transform.Vel;
            vecTemp.x = dir.x * Parent.Attribute.RunSpeed.x / 10000 / 2;
            vecTemp.z = dir.z * Parent.Attribute.RunSpeed.z / 10000 / 2;
            Parent.Transform.SetVelAndDir(vecTemp, true);
        }

        public override void DirectInput(LSVector dir, bool bIsRun)
        {
			// Direction input is ignored entirely while a brother-switch skill is in progress.
			if(Parent.SwitchBrother != null && Parent.SwitchBrother.m_bInSkillSwitch)
			{
			}
			else 
			{
				if (bCanMoveXZ)
				{
					// The product is divided by 1000 × 10000. dir.x = 10000, RunSpeed.x = 600 and
					// m_nJumpDeltaXZRatio = 500 give 10000 × 600 × 500 / 10,000,000 = 300.
					vecTemp = Parent.Transform.Vel;
                    vecTemp.x = dir.x * Parent.Attribute.RunSpeed.x * DataLayer.Instance.gameConfigData.m_nJumpDeltaXZRatio/(1000 * 10000);
                    vecTemp.z = dir.z * Parent.Attribute.RunSpeed.z * DataLayer.Instance.gameConfigData.m_nJumpDeltaXZRatio / (1000 * 10000);
					
					Parent.Transform.SetVelAndDir(vecTemp, true);
				}

				// While the free-run window is open, any non-zero direction leaves the jump for
				// Move.
				if(runFree && dir != LSVector.Zero)
				{
					GotoBrotherState((int)eLSEntityStateType.Move, new object[] { dir });
				}
			}
			
        }

        public override void OnAnimateEnd(string animName)
        {
            // Stages advance only when the animation this state last started ends; other
            // animations ending are ignored except during Act5.
            if(animName.Equals(curEleAct))
            {
				// 切换动画的时候 把特效停掉
				if(Parent != null && Parent.EffectVisual != null)
				{
					Parent.EffectVisual.OnEntityActionStateEnd();
				}
                if(curAct.Equals("Act1"))  //起跳
                {
                    // Launch happens only from the ground: vertical velocity is cut to a third,
                    // Act2 starts, and StartJump applies the force before gravity is lowered.
                    if(!Parent.Transform.InAir)
                    {
                        vecVelBeforJump = Parent.Transform.Vel;
                        vecVelBeforJump.y /= 3;
                        Parent.Transform.Vel = vecVelBeforJump;
                        PlayAct("Act2");
                        long force = Parent.Attribute.GetAttr(AttrID.JumpForce);
                        // A guided jump with a long item 1 uses it, divided by LS_FRAME_RATE,
                        // instead of the JumpForce attribute.
                        if(bNewBieJump && paramObj[1] is long)
                            force = (long)paramObj[1] / LSDefine.LS_FRAME_RATE;

                        Parent.Transform.StartJump(
                            (int)force,
                            0);
                        Parent.Transform.SetGravity(
                            (int)Parent.Attribute.GetAttr(AttrID.JumpInitialGravity)); //进入跳跃时，降低重力系数，进入 持续跳跃阶段,之后加到一个高度再把重力系数调回

                        //射击中跳跃 先给一个固定的方向
                        if(paramObj != null && paramObj.Length >= 3 && (!bNewBieJump || paramObj[1] is long))
                        {
                            // Three or more parameters give a fixed launch direction from items 0
                            // to 2, unless this is a guided jump whose item 1 is not a long.
                            // Otherwise a pre-jump pushes along the facing, and only a standing
                            // jump gets XZ steering plus the JumpMaxTime air stay.
                            AddDirInput(new LSVector((long)paramObj[0], (long)paramObj[1], (long)paramObj[2]));
                        }
                        else if(preJump)
                        {
                            AddDirInput();
                        }
                        else
                        {
                            bCanMoveXZ = true;
                            Parent.Transform.AirStayTime = (int)Parent.Attribute.GetAttr(AttrID.JumpMaxTime);
                        }
                    }
                }
                else if(curAct.Equals("Act3"))
                {
                    // The fast fall itself waits for the next airborne update in OnUpdate.
                    bFall = true;
                }
                else if(curAct.Equals("Act5"))
                {
                    // If the current acting is not marked as ending itself, Idle follows the
                    // landing animation directly. Otherwise bIsActingEnd defers the switch to
                    // OnActingNormalEnd.
                    if(!Parent.BehaviorData.CurActing.bIsActingEnd)
                    {
                        bIsActingEnd = false;
                        curAct = "";
                        GotoBrotherState((int)LSEntityStateType.Idle);
                    }
                    else
                    {
                        bIsActingEnd = true;
                    }
                }
            }
            else
            {
                // During landing, the same check runs when any other animation ends.
                if(curAct.Equals("Act5"))
                {
                    if(!Parent.BehaviorData.CurActing.bIsActingEnd)
                    {
                        bIsActingEnd = false;
                        curAct = "";
                        GotoBrotherState((int)LSEntityStateType.Idle);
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
            // Completes the deferred landing set up when Act5 ended.
            if(bIsActingEnd)
            {
                curAct = "";
                GotoBrotherState((int)LSEntityStateType.Idle);
            }
        }

        public void OnPlayerOnGround()
        {
            // Landing plays Act5, stops air steering, closes the air-attack window and zeroes all
            // velocity.
            PlayAct("Act5");
            bCanMoveXZ = false;
            jumpAckFree = false;
            Parent.Transform.Vel = LSVector.Zero;
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            // The air-attack and air-dodge windows switch state at once, and they are checked
            // before the queuing guards below.
            if(ackFree)
            {
                if(InputKeyDefine.Attack == input)
                {
                    GotoBrotherState((int)eLSEntityStateType.Attack);
                }
            }

            if(parryFree)
            {
                if(InputKeyDefine.Dodge == input)
                {
                    GotoBrotherState((int)eLSEntityStateType.Roll);
                }
            }

            // Nothing more is queued after a jump attack has fired, or before the first update has
            // run, so a key pressed at take-off does not queue one.
            if(bActive)
				return;

			//跳跃起始有按键指令，则此时忽略起跳输入指令
			if (!isStartInput)
				return;

			if(!bPre_JumpAttack)
			{
				// buttonJump2, Button3 and Attack all queue the same jump attack.
				if(InputKeyDefine.buttonJump2 == input || InputKeyDefine.Button3 == input || InputKeyDefine.Attack == input)
				{
					bPre_JumpAttack = true;
				}
			}
        }

        #endregion

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityState_Jump)
            {
                var source = other as LSEntityState_Jump;
                this.acting = source.acting;
                this.lastVel = GameDataExtension.Overwrite(lastVel, source.lastVel);
                this.vecVelBeforJump = GameDataExtension.Overwrite(vecVelBeforJump, source.vecVelBeforJump);
                this.vecTemp = GameDataExtension.Overwrite(vecTemp, source.vecTemp);
                this.bCanMoveXZ = source.bCanMoveXZ;
                this.lastStateID = source.lastStateID;
                // paramObj is reallocated only when the lengths differ and is then filled item by
                // item. dictActing keeps its instance and takes the source entries, and acting is
                // assigned directly.
                if (source.paramObj == null)
                {
                    this.paramObj = null;
                }
                else
                {
                    if (this.paramObj == null || this.paramObj.Length != source.paramObj.Length)
                        this.paramObj = new object[source.paramObj.Length];
                    GameDataExtension.Overwrite(this.paramObj, source.paramObj);
                }
                if (source.dictActing == null)
                {
                    this.dictActing = null;
                }
                else
                {
                    if (this.dictActing == null)
                        this.dictActing = new Dictionary<string, string>();
                    GameDataExtension.Overwrite(this.dictActing, source.dictActing);
                }
                this.curEleAct = source.curEleAct;
                this.curAct = source.curAct;
                this.bCanAckFree = source.bCanAckFree;
                this.ackFreeV = source.ackFreeV;
                this.isStartInput = source.isStartInput;
                // The backing field is copied directly rather than through the property.
                this._bPre_JumpAttack = source._bPre_JumpAttack;
                this.bActive = source.bActive;
                this.bFall = source.bFall;
                this.bIsRunJump = source.bIsRunJump;
                this.bNewBieJump = source.bNewBieJump;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
            
        }
    }
}
