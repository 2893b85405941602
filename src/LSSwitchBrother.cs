/*
 * Hands control of a player's hero over to another team member, called a brother here, inside a
 * lockstep battle. The outgoing hero's component runs SwitchToBrotherTrue, which hides its own
 * entity and moves position, motion, AI, commands and camera to the incoming entity. It then
 * reaches the incoming component through brother.SwitchBrother and calls DoAppear, so the incoming
 * hero's next Update plays its entry skill or swap action. Swap cooldowns are counted in frames
 * and kept on each hero's component, and CheckToSwitch tests the target's cooldown. A hero that
 * leaves while a skill continues stays in the world, flagged through m_bInSkillSwitch, until
 * Update sees its skill state end.
 */
using System;
using System.Collections.Generic;
using GameData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public partial class LSSwitchBrother : LSLogicComponent
    {       
        /// <summary>
        /// Raised by SwitchToBrotherTrue and UseUniteSkill on the outgoing hero's component, with
        /// the incoming hero as argument. It fires after the entity collection swap and before the
        /// incoming hero appears, and its subscribers are dropped on pool recycle.
        /// </summary>
        public delegate void Delegate_OnSwitchBrother(LSEntity brother);
		public Delegate_OnSwitchBrother OnSwitchBrother;


		/// <summary>
		/// Maps a hero template ID to that team member's entity. AddBrother overwrites any entry
		/// with the same ID, and GetBrothers hands out this same instance, so callers' changes land
		/// here.
		/// </summary>
		private Dictionary<int, LSEntity> dictBrotherEntity = new Dictionary<int, LSEntity>();
		/// <summary>
		/// Template ID of the hero that was switched out to make this one current. The outgoing
		/// hero's switch writes it, and -1 after a reset means none is recorded.
		/// </summary>
		private int prevEntityTemplateID = -1;

		/// <summary>
		/// While this flag is set, CheckToSwitch refuses any switch whose target is this hero. The
		/// count below is the number of frames remaining.
		/// </summary>
		private bool m_bInSwopCD = false;
        private int m_nSwopCD = 0;
        /// <summary>
        /// Each StartSwopCD call increments it, and EndSwopCD does not clear it. Only recycle, the
        /// restoring StartSwopCD overload or Overwrite change it otherwise.
        /// </summary>
        private int nSwopRound = 0; //连续换人轮数

        /// <summary>
        /// Effect, voice and audio IDs come from the hero template in InitData. The effect plays
        /// when this hero vanishes, and the voice and audio play when it appears.
        /// </summary>
        private string m_strSwopEffect = "";
		private string m_strSwopVoice;
		private string m_strSwopAudio;
        /// <summary>
        /// DoAppear sets this flag and the next UpdateDoSwop consumes it, reading m_bUseFirstSkill
        /// to choose between the swap skill and the plain swap action.
        /// </summary>
        private bool m_bInSwoping = false;
        private bool m_bUseFirstSkill = false;

        public LSEntity BeTransHero = null;

        /// <summary>
        /// DoVanish sets this when the running skill is configured to continue after a switch, and
        /// UseUniteSkill sets it as well; UpdateInSkillSwitch clears it. Assign it through
        /// m_bInSkillSwitch so that the team flag stays in step.
        /// </summary>
        private bool
            bInSkillSwitch = false; // 换人技能 true 下次该对应英雄被update时,如果不在技能内,就消失,且不加入焊珠	
        /// <summary>
        /// The setter mirrors the value onto the team. CheckToSwitch rejects a switch when either
        /// copy is set, so one lingering hero blocks switching for every hero that resolves to the
        /// same team.
        /// </summary>
        public bool m_bInSkillSwitch
        {
            get { return bInSkillSwitch; }
            set
            {
                bInSkillSwitch = value;
                if(PlayerTeam != null)
                    PlayerTeam.InSkillSwitch = bInSkillSwitch;
            }
        }

        public LSPlayerTeam playerTeam;
        /// <summary>
        /// Looks the team up by the parent's player GUID on first use and caches it. Recycle clears
        /// the cache, so the next use looks it up again.
        /// </summary>
        public LSPlayerTeam PlayerTeam
        {
            get
            {
                if (playerTeam == null)
                {
                    playerTeam = Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(Parent.PlayerGUID);
                }
                return playerTeam;
            }
        }

		// 延迟reload entity流程处理. 
		// 延迟的原因是：逻辑帧循环，运行时不能移除对象，需要放到update true call 重新插入列表
		private bool isNeedReload = false;

		public override void Init(LSGame game, object obj)
		{
			base.Init (game, obj);
			InitData ();
		}

		/// <summary>
		/// A template ID of 0 skips the lookup and leaves the swap IDs at their current values.
		/// InitOnGetFromPool runs the same load when the component is reused from the pool.
		/// </summary>
		private void InitData()
		{
			if (Parent.TemplateID == 0)
				return;
			EntityTempData entityTempData = DataLayer.Instance.entityTempData;

			HeroTplData tempData = entityTempData.GetheroTempData (Parent.TemplateID);
			m_strSwopEffect = tempData.strSwopEffectID;
			m_strSwopVoice = tempData.strSwopSoundID;
			m_strSwopAudio = tempData.strSwopAudioID;
		}
		public override void InitOnGetFromPool (object obj)
		{
			InitData ();
		}

		public override void ResetOnRecycleByPool ()
		{
			dictBrotherEntity.Clear ();
			prevEntityTemplateID = -1;
			m_bInSwopCD = false;
			m_nSwopCD = 0;
			nSwopRound = 0;
			m_strSwopEffect = "";
			m_strSwopVoice = "";
			m_bInSwoping = false;
			m_bUseFirstSkill = false;
			BeTransHero = null;
			// Assigned through the property before playerTeam is cleared, so the cached team, or
			// one looked up now, also has its flag cleared.
			m_bInSkillSwitch = false;
			OnSwitchBrother = null;
			playerTeam = null;
		}

		public override void PostInit ()
		{
			base.PostInit ();
		}

		public override void Destroy ()
		{
			dictBrotherEntity.Clear(); //释放循环引用
			base.Destroy ();
		}

		public override void AttachToWorld ()
		{
			base.AttachToWorld ();
		}

		public override void DetachFromWorld ()
		{
			base.DetachFromWorld ();
		}

		/// <summary>
		/// Each frame runs three steps in order. First it consumes a pending appearance from the
		/// last switch, then it retries any deferred reload, then it checks whether a hero that
		/// left during a skill can now vanish. Cooldown counting is not part of this; it lives in
		/// the public UpdateSwopCD.
		/// </summary>
		public override void Update()
		{
			base.Update();

            UpdateDoSwop();

			ReloadEntity ();

			UpdateInSkillSwitch ();
		}

		/// <summary>
		/// 在换人技能状态下的逻辑
		/// </summary>
		public void UpdateInSkillSwitch()
		{
			// This only acts for a hero that left while its skill continued, and it waits until
			// the skill state ends.
			if (m_bInSkillSwitch && !Parent.BehaviorData.InSkillState) 
			{
				// The team is looked up by seat. If its current entity has this hero's template,
				// the player switched back during the skill, so the flag is cleared and the hero
				// stays.
				var team = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatIndex (Parent.SeatIndex);

				// 在换人技能过程中后续照样可以切换队友，此时动作已经回归，再次运行会导致自杀  如炎火，大袋鹅
				if (team.CurEntity.TemplateID == Parent.TemplateID) {
					m_bInSkillSwitch = false;
					return;
				}
					
				// Otherwise the deferred vanish runs now. InSkillState is false at this point, so
				// DoVanish takes its full hiding path, and the entity then leaves the entity
				// manager.
				m_bInSkillSwitch = false;
				DoVanish ();
				Parent.EntityWorld.EntityManager.RemoveEntity (Parent);
			}
		}

		private void ReloadEntity() 
		{
			// While isNeedReload is set, each frame looks for the entity with this hero's buddy ID
			// and waits until that entity is disabled. It then switches the parent to itself with
			// selfToSelf true, which skips the brother dictionary check, with no cooldown and no
			// entry skill.
			if (isNeedReload) 
			{
                var buddy =Parent.EntityWorld.EntityManager.GetEntityByBuddyid(Parent.BuddyID);
			    if (buddy != null && buddy.Enable==false) {
				    isNeedReload = false;
				    SwitchToBrotherTrue(Parent, false, true, false, true);
			    }
			}
		}
			

		/// <summary>
		/// Counts the cooldown down by one frame per call. For example, a common time of 3 goes to
		/// 2, 1 and 0 over three calls, and the third call ends the cooldown.
		/// </summary>
		public void UpdateSwopCD()
        {
            if (m_bInSwopCD)
            {
                --m_nSwopCD;
                if (m_nSwopCD <= 0) //无CD
                {
                    EndSwopCD();
                }
            }
        }

        private void UpdateDoSwop()
        {
            if (m_bInSwoping)
            {
                // The flag is cleared first, so the entry runs on exactly one Update.
                m_bInSwoping = false;
                if (m_bUseFirstSkill)
                {
                    // A tip is broadcast with the buddy ID of each local-player brother before the
                    // swap skill is requested.
                    foreach (var info in dictBrotherEntity)
                    {
                        if (info.Value.IsLocalPlayer)
                            Broadcast(DgMsgID.BroadcastTipsOnSwap, info.Value.BuddyID,false);
                    }
                    // GetSwichSkillIDBySort picks the swap skill from the hero's swapPriority
                    // attribute, truncated to an int.
                    int skillid = Parent.LsSkill.GetSwichSkillIDBySort((int)(Parent.Attribute.GetAttr(AttrID.swapPriority)));
                    Parent.LsSkill.RequestUseSwopSkill(skillid);
                    m_bUseFirstSkill = false;
                }
                else
                {
                    // Without the entry skill, the hero plays the "Swop" behaviour action instead.
                    Parent.Behavior.DoAction("Swop", true);
                }
            }
        }

        public void AddBrother(int templateID, LSEntity e)
        {
            dictBrotherEntity[templateID] = e;
        }

        public bool ExistBrother(int templateID)
        {
            return dictBrotherEntity.ContainsKey(templateID);
        }

        public Dictionary<int, LSEntity> GetBrothers()
        {
            return dictBrotherEntity;
        }

        //是否真正执行了
        public bool TrySwitchToBrother(int templateID, bool swopCD = true, bool isUpdateUI = true)
        {
           
            // Returns true only when the switch actually ran. A template ID missing from the
            // dictionary leaves targetEntity null, and CheckToSwitch rejects null.
            LSEntity targetEntity;
            dictBrotherEntity.TryGetValue(templateID, out targetEntity);
            if (CheckToSwitch(targetEntity))
            {
                SwitchToBrotherTrue(targetEntity, swopCD, isUpdateUI);
                // After the switch, this outgoing component starts its own cooldown. Every brother
                // whose template ID differs from the requested one gets the common cooldown, which
                // blocks switching to those heroes until it runs out.
                StartSwopCD();//换人独立CD
                foreach (KeyValuePair<int, LSEntity> kp in dictBrotherEntity)
                {
                    if (kp.Value.TemplateID != templateID)
                    {
                        kp.Value.SwitchBrother.StartCommonSwopCD();//换人CD
                    }
                }
                return true;
            }
            return false;
        }

		public void AutoSwitchNextBrother()
		{
			// Takes the first alive entry the dictionary enumerates and switches to it with no
			// cooldown and no entry skill. CheckToSwitch is not called, so the energy, cooldown
			// and state rules are not applied.
			foreach(var info in dictBrotherEntity)
			{
				if (info.Value.Attribute.IsAlive) 
				{
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(
                            string.Format("AutoSwitchNextBrother Guid {0} cur: {1} next : {2}", Parent.PlayerGUID,
                                Parent.TemplateID, info.Value.TemplateID), Parent.EntityWorld, GameLogModule.lockstep);
                    }
                    
					SwitchToBrotherTrue (info.Value, false, true, false);
					return;
				}
			}
            // This is reached only when no brother is alive.
            Broadcast(DgMsgID.BroadcastPartnerMonster, Parent, Parent.PlayerGUID);
		}

		/// <summary>
		/// Performs the handover with only the null and membership checks; callers that need the
		/// switching rules call CheckToSwitch first. Parent is the outgoing hero. selfToSelf lets
		/// Parent be passed as its own brother, as ReloadEntity does.
		/// </summary>
		public void SwitchToBrotherTrue(LSEntity brother, bool swopCD = true, bool isUpdateUI = true, bool useFirstSkill = true, bool selfToSelf=false)
		{
			if (brother == null)
				return;
			if(!selfToSelf)
 			{
 				if (!dictBrotherEntity.ContainsValue (brother))
 					return;
				}
			
			if (Parent.MulDamageComp != null)
				Parent.MulDamageComp.RemoveCountInters();

			// The cyclone interrupt goes to the outgoing hero and its sub-objects before anything
			// is handed over.
			Parent.ProcessMsg ((int)EntityMsg.TryInterruptCyclone, MsgDispatchDir.SelfToSub);

            if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
            {
                game.DebugLogger.LogDebug(string.Format("SwitchToBrotherTrue SeatID {0} TemplateID {1} AddEnergy {2}",
                    this.Parent.SeatIndex, this.Parent.TemplateID,DataLayer.Instance.gameConfigData.m_nSwopCostEnergy), Parent.EntityWorld, GameLogModule.lockstep);
            }

            if(game.DebugLogger!=null && LSLogger.ENABLE_ROLLBACK_LOG)
                game.gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("[{0}]------Frame:{1} SwitchToBrotherTrue SeatID:{2} {3}->{4}\r\n{5}",
                    Parent.EntityWorld.Tag,
                    Parent.EntityWorld.GetFrameIndex(),
                    Parent.SeatIndex,
                    Parent.Model.modelName,
                    brother.Model.modelName,
                    LSLogger.PrintStackTrack()));
			
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
			{
				game.gameLogManager.LogDebug (GameLogModule.lockstep_predict_visual,string.Format ("Frame:{0} [pos] seat:{1} buddyName:{2} SwitchToBrotherTrue", Parent.EntityWorld.GetFrameIndex(), Parent.SeatIndex, Parent.GetBuddyName()));
				if (game.gameLogManager != null && game.gameLogManager.CanLog(GameLogModule.lockstep , LogLevel.Senior, LogType.Log))
				{
					if (Parent.Attribute != null)
					{
						// The accumulated damage-source entries are joined into one log string and
						// then cleared from the attribute. Each logged switch therefore shows only
						// the entries added since the last clear.
						List<string> damageSource = Parent.Attribute.DamageSourceList;
						if(damageSource != null )
						{
							string str = "";
							foreach(var strs in damageSource)
							{
								str += string.Format("[MakeAttackData] {0} \r\n", strs );
							}
							Parent.Attribute.ClearDamageSourceData();
							game.DebugLogger.LogDebug(str, Parent.EntityWorld, GameLogModule.lockstep);
						}
					}
				}
			}
            // The configured swap cost is applied to team energy on every path through this
            // method, including AutoSwitchNextBrother and the self reload.
            Parent.Attribute.ModifyTeamCurEnergy(DataLayer.Instance.gameConfigData.m_nSwopCostEnergy);

            // The team index is read before OnSwitchEntity runs further down, and it is used only
            // for the battle input record near the end.
            int switchIndex = Parent.EntityWorld.PlayerTeamManager.GetIndexByMyTeamMember(brother);

            // DoVanish either hides the outgoing hero or, when its skill continues after a switch,
            // leaves it active with m_bInSkillSwitch set.
            DoVanish();
			brother.Visual.EnableDamageVisual = true;
                
            // A hero still in a skill stays in the entity manager, and UpdateInSkillSwitch removes
            // it once the skill state ends.
            if (!Parent.BehaviorData.InSkillState) //如果动作还没有回归，不做索引删除
            {
                Parent.EntityWorld.EntityManager.RemoveEntity(Parent);
            }

            var skillLogicComponent = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
            if (skillLogicComponent!=null)
            {
                skillLogicComponent.PreSkillInput = InputKeyDefine.INVALID;
            }
            brother.BehaviorData.IsSameDir = Parent.BehaviorData.IsSameDir;
            // The incoming hero takes the outgoing hero's position with y forced to 0, along with
            // its velocity, air state and direction flag.
            var thePos = Parent.Transform.Pos;
            thePos.y = 0;
            brother.Visual.SetPosDirect();
            brother.Transform.SetPos(thePos, true);
            brother.Transform.Vel = Parent.Transform.Vel;
            brother.Transform.InAir = Parent.Transform.InAir;
            brother.Transform.ClearAdsorbField();
            // The paths that set m_bInSkillSwitch leave that hero in the entity manager, so it is
            // not inserted a second time. Any other hero is inserted relative to the outgoing one.
            if(!brother.SwitchBrother.m_bInSkillSwitch)
                Parent.EntityWorld.EntityManager.InsertEntity(brother, Parent);

            Parent.EntityWorld.EntityCollection.SwitchBrother(brother, Parent);
			brother.GetComponent<LSCommandHandler>().InheritBrotherCmd(Parent);

			if (OnSwitchBrother != null) {
				OnSwitchBrother (brother);
			}

            // DoAppear runs on the incoming hero's component. It makes that hero visible and
            // enabled, and queues its entry skill or action for that hero's next Update.
            brother.SwitchBrother.DoAppear(useFirstSkill);

			Parent.Audio.StopVoiceAudio();
           
            Parent.EntityWorld.PlayerTeamManager.OnSwitchEntity(Parent, brother);
			brother.Transform.FaceRight = Parent.Transform.FaceRight;
			// The incoming hero inherits the AI enable, pause and auto-fight settings. The
			// outgoing hero's AI is switched off and its pause count reset.
			brother.AISystem.SetEnableAI (Parent.AISystem.GetEnableAI());
            brother.PlayerAutoFightComp.Active();
			Parent.AISystem.SetEnableAI (false);
			brother.AISystem.Pause = Parent.AISystem.Pause;
			Parent.AISystem.ResetAIPauseCount ();
			brother.PlayerAutoFightComp.AutoFight = Parent.PlayerAutoFightComp.AutoFight;

			Parent.IsCurEntityInUse = false;
			brother.IsCurEntityInUse = true;

			// This is stored on the incoming hero's component, not on this one.
			brother.SwitchBrother.prevEntityTemplateID = Parent.TemplateID;

			//cmd lost update 
			Parent.CommandLostComp.SwitchToBrother (brother.CommandLostComp);
			//摄像头更新
			CheckCameraFollow(brother);

            // Only this outgoing component's cooldown starts here. The brothers' common cooldowns
            // are set by TrySwitchToBrother and UseUniteSkill.
            if (swopCD)
            {
                StartSwopCD();
            }

			if(Parent.ChangeSkillComp != null)
				Parent.ChangeSkillComp.OnSwitchHero();

			// A living outgoing hero raises the normal switch message, and the incoming hero gains
			// the configured energy and blue amounts. A dead one instead gives the incoming hero
			// forced protection time with a matching alpha twinkle, and no energy gain.
			if (Parent.Attribute.IsAlive) 
			{
				game.ProcessGameMsg<bool, object> (Parent.EntityWorld, (int)GameMsg.GameMsg_OnSwitchBrother, isUpdateUI, brother);
				Broadcast (DgMsgID.OnSwitchBrother, Parent, Parent.PlayerGUID, brother.BuddyID);
				brother.CollectEnergyComp.OnEnergyChange (GameData.DataLayer.Instance.miscData.switchHeroAddEnergy);

				brother.Attribute.ModifyTeamCurEnergy (GameData.DataLayer.Instance.miscData.switchHeroAddBlue);
			} 
			else 
			{
				// In God battles, the dead hero moves to the end of the team list when at least
				// three members are alive. For example, with four members, the outgoing one dead
				// and three alive, it moves last; with only two alive, the order stays.
				if (game.BattleSeedData.type == (int)eBattleType.eBattleType_God) {
					List<LSEntity> teamEntitys = PlayerTeam.GetTeamMembers();
					int nAliveNum = 0;
					for (int i = 0; i < teamEntitys.Count; i++) {
						if (teamEntitys [i].Attribute.IsAlive) {
							nAliveNum++;
						}
					}
					if (nAliveNum >= 3) {
						teamEntitys.Remove (Parent);
						teamEntitys.Add (Parent);
					}
				}			
				
				brother.CountProtectComp.AppendForceProtectTime (DataLayer.Instance.gameConfigData.m_nSwopProtectTime.Value);
				brother.CountProtectComp.RefreshHpProtect(0);
				Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(GameData.DataLayer.Instance.gameConfigData.m_nStandUpAlphaTwinkleID, brother, 0, DataLayer.Instance.gameConfigData.m_nSwopProtectTime .Value);	
				Broadcast (DgMsgID.MC_OnSwitchBrother, isUpdateUI, brother);
				Broadcast(DgMsgID.DisposeSkillAssistant, Parent, Parent.PlayerGUID, brother.BuddyID);
			}

			// Index 0 records nothing. Index 1 records input 9, and any higher index records 10.
			if(switchIndex > 0)
				brother.Behavior.DoBattleInputRecord (switchIndex == 1 ? 9 : 10);

			brother.UseItemComp.OnSwitchHero();

			int fightPoint = (int)brother.Attribute.GetAttr ((int)AttrID.fightPoint);
			Parent.EntityWorld.ProcessMsg<LSEntity> ((int)EntityMsg.SwitchEntity, brother);
			
			Parent.Behavior.StopSlowDown();
            Parent.Behavior.OnExploreEnd();

			if (PredictLogManager.GetInstance().PredictCommandLog) {

				// The logged name is the template's localised name. It falls back to the template
				// ID as text when the template or its name is missing.
				EntityTplData tpl = DataLayer.Instance.entityTempData.GetEntityTempByID (brother.TemplateID);
				string entityName;
				if (tpl != null && !string.IsNullOrEmpty( tpl.strName))
                {
                    entityName = DataExtension.GetLanguageStr(tpl.strName);
				} 
                else
                {
					entityName = brother.TemplateID.ToString ();
				}
				PredictLogManager.GetInstance ().AddData (game, Parent, string.Format ( "SwitchToBrother buddyId:{0} buddyName:{1}",  brother.BuddyID, entityName));
				LSLog.LogFormat (LSLogTag.Common, "[SwitchToBrother] Tag:{0} Frame:{1}  buddyId:{2} buddyName:{3}", Parent.EntityWorld.Tag, Parent.EntityWorld.GetFrameIndex(), brother.BuddyID, entityName);
			}
			Broadcast(DgMsgID.OnSwitchBrotherJudgeForPlot, Parent, Parent.PlayerGUID, -1.0f);

        }

        /// <summary>
        /// Returns true only when every rule passes. The target must be a different, living hero
        /// outside its own cooldown, and no skill switch may be pending on this hero or its team.
        /// The scene must allow swaps and team energy must be at least the swap cost. The outgoing
        /// hero must be alive and not hit, halted, sleeping, trapped, stunned or in a flying or
        /// falling death state.
        /// </summary>
        public bool CheckToSwitch(LSEntity toSwitchEntity)
        {
            if (toSwitchEntity == null)
                return false;
            if (Parent == toSwitchEntity)
                return false;

            if (m_bInSkillSwitch)
            {
                return false;
            }

            if (PlayerTeam.InSkillSwitch)
            {
                return false;
            }

            if (!game.CurScene.AllowSwapHero)
                return false;
            // Energy equal to the cost is enough: with a cost of 100, an energy of 100 passes and
            // 99 fails.
            if (Parent.Attribute.teamAttr.TeamCurEnergy < DataLayer.Instance.gameConfigData.m_nSwopCostEnergy)//蓝量不够
                return false;
            if (toSwitchEntity.SwitchBrother.IsSwopInCD())
                return false;
            if (Parent.Behavior.BeHitState)
                return false;
            if (!Parent.Attribute.IsAlive)
                return false;
            if (!toSwitchEntity.Attribute.IsAlive)
                return false;
            if (Parent.Behavior.Halt)
                return false;
            if (Parent.Behavior.InSleeping)
                return false;
            if (Parent.Behavior.InTrappedForHelp)
                return false;
            if (Parent.Behavior.Stun)
                return false;//眩晕不能换人
            if (Parent.Behavior.StateMain.GetCurrentChildStateID()==LSEntityStateType.FLY_DEAD
                || Parent.Behavior.StateMain.GetCurrentChildStateID()==LSEntityStateType.FALL_DEAD)
                return false;//飞死不能换人
            
            return true;
        }

		private void CheckCameraFollow(LSEntity brother)
		{
			// When IsInMyTeam holds for the outgoing hero, the camera always follows the new hero.
			// In non-team views the watch camera decides. Otherwise the camera moves only if the
			// local player's hero is dead and the alive allied team that was found contains the
			// new hero. Exceptions are logged and not rethrown, so the switch carries on.
			try
			{
				// 还是队伍视角，当前摄像头对准本队
				if (Parent.EntityWorld.PlayerTeamManager.IsInMyTeam(Parent))
				{
					Parent.EntityWorld.SetCameraTarget (brother.Visual.MainObj, 0, "自己切将更换摄像头");
					return;
				}

                //设置上帝视角的摄像机跟随
                if (game.BattleSeedData.selfView != BattleSelfView.Team)
                {
                    game.CheckWatchCamera(Parent.EntityWorld,false);
                    return;
                }

				LSPlayerTeam otherTeam = Parent.EntityWorld.PlayerTeamManager.GetAliveTeamInAllyTeams();
				if (otherTeam == null)
				{
					return; //无队伍活着时允许摄像机飘,没有looker也可以.
				}

				//自己已死亡，切将队伍的角色又是活着的，则更换摄像头
				if (!Parent.EntityWorld.EntitySelf.Attribute.IsAlive && otherTeam.Contain (brother))
				{
					Parent.EntityWorld.SetCameraTarget (brother.Visual.MainObj, 0, "别人切将，自己已挂 更换摄像头");
					return;
				}
			}
			catch(Exception e)
			{
				LSLog.LogException (e);
			}
		}


		private void DoVanish()
        {
            // The first path applies when the hero is in a skill whose m_nContinueOnSwitchHero is
            // above 0: it only sets m_bInSkillSwitch and keeps the hero rendered, enabled and in
            // its current state. The second path plays the swap effect, enters SWOP_OFF, hides and
            // disables the entity, and resets god mode, flash ability and animation speed.
            bool isContinueOnSwitchSkill = false;
            if (Parent.BehaviorData.InSkillState)
            {
                var component = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                isContinueOnSwitchSkill = component.baseSkill.LeveBaseData.configData.m_nContinueOnSwitchHero > 0;
            }

			if (Parent.BehaviorData.InSkillState && isContinueOnSwitchSkill) {
				m_bInSkillSwitch = true;
			} else {
				// 攻击特效走战斗逻辑
				AbstractVisual.LSEffectVisual.PlaySceneEffect (m_strSwopEffect, Parent, Parent.Transform.Pos);
			
                Parent.Behavior.GotoSubState(LSEntityStateType.SWOP_OFF);  //消失状态
                Parent.Visual.DoParentAlpha(1);
                Parent.SetRender(false);
                Parent.Enable = false;
				Parent.GodComp.ForceSetGod (false);
                Parent.GetSkillAbilityData<AbilityData_Flash>().Reset();

				Parent.Model.ClearAnimSpeed(6);
            }
            // Both paths then stop the twinkles, ghosting, protection and damage visuals, and
            // reset the outline and line colour.
            Parent.EntityWorld.twinkleManager.StopColorTwinkle(Parent);
            Parent.EntityWorld.twinkleManager.StopAlphaTwinkle(Parent);

            if (Parent.GhostingComp != null)
            {
                Parent.GhostingComp.ClearGhostMaterial();
                Parent.GhostingComp.SetEnabled(false);
            }

            if (Parent.CountProtectComp != null)
            {
                Parent.CountProtectComp.SetProtect(false);
                Parent.CountProtectComp.ClearProtectedTime();
                Parent.CountProtectComp.ClearBeGroundAttackCount();
            }

			Parent.Visual.EnableDamageVisual = false;

            // 恢复渲染数据
            Parent.Visual.SetRendererMaterialLineAdjustColor(LColor.black);
            Parent.Visual.SetRendererMaterialOutline(0);
        }
        private void DoAppear(bool useFirstSkill = true)
        {
            // This runs on the incoming hero's component. The protect flag is switched off and the
            // configured swap protection time appended, then the entry is queued for UpdateDoSwop.
            Parent.SetRender(true);
            Parent.Enable = true;
            if (Parent.CountProtectComp != null)
            {
                Parent.CountProtectComp.SetProtect(false);
            }
            Parent.Audio.PlayActionAudio(m_strSwopAudio);
			Parent.Audio.PlayActionAudio(m_strSwopVoice);
            var steadyConfig = DataLayer.Instance.gameConfigData.GetSteadyConfig();
            Parent.CountProtectComp.AppendForceProtectTime(DataLayer.Instance.gameConfigData.m_nSwopProtectTime.Value);
            m_bInSwoping = true;
            m_bUseFirstSkill = useFirstSkill;
        }

        private void EndSwopCD()
        {
            m_nSwopCD = 0;
            m_bInSwopCD = false;
        }

        /// <summary>
        /// Sets this hero's own cooldown to the common time plus the tried extra and advances the
        /// round counter. For example, 60 plus 30 gives 90 frames.
        /// </summary>
        private void StartSwopCD()
        {
            m_bInSwopCD = true;
            nSwopRound ++ ;
            var commonSwopCd = DataLayer.Instance.gameConfigData.g_nCommonSwopCDTime.value;
            var swopTriedCdTimeExtra = DataLayer.Instance.gameConfigData.g_nSwopTriedCDTime.value;
     
            m_nSwopCD = commonSwopCd + swopTriedCdTimeExtra;
        }

        /// <summary>
        /// Sets only the common time and leaves the round counter alone. It replaces any cooldown
        /// already running, so 80 remaining frames become 60 when the common time is 60.
        /// </summary>
        private void StartCommonSwopCD()
        {
            m_bInSwopCD = true;
            var commonSwopCd = DataLayer.Instance.gameConfigData.g_nCommonSwopCDTime.value;
            m_nSwopCD = commonSwopCd;
        }

        public float GetSwopRoundCDSeconds()
        {
            // Converts the configured cooldown for the current round from frames to seconds. The
            // float cast avoids integer division: 90 frames at a rate of 30 would give 3.0.
            var val= (float)DataLayer.Instance.gameConfigData.GetSwopRoundCD(nSwopRound)/Config.FRAME_RATE;
            return val;
        }

        public bool IsSwopInCD()
        {
            return m_bInSwopCD;
        }

        /// <summary>
        /// Restores the cooldown and round directly without reading config. A value of 0 still
        /// marks the cooldown active until the next UpdateSwopCD takes it to -1 and ends it.
        /// </summary>
        public void StartSwopCD(int swopCD, int swopRound)
        {
            m_bInSwopCD = true;
            m_nSwopCD = swopCD;
            nSwopRound = swopRound;
        }

        public int GetCurSwopRound()
        {
            return nSwopRound;
        }

        // 剩余换人帧数
        public int GetCurSwopCD()
        {
           return m_nSwopCD;
        }

        // 剩余换人秒数
        public float GerCurSwopCD_Seconds()
        {
            // Float division keeps fractions: 45 frames at a rate of 30 would give 1.5, not 1.
            var val = (float)m_nSwopCD / Config.FRAME_RATE;
            return val;
        }

        /// <summary>
        /// Replaces the parent with a transformed entity. The parent is hidden, disabled and
        /// removed from the entity manager. The new entity is placed at the parent's ground
        /// position with the same facing, added through AddEntity and made visible and enabled. No
        /// cooldown, energy or team bookkeeping happens here.
        /// </summary>
        public void TransfigureHeroBrother(LSEntity entiyTrans)
        {
            Parent.Visual.DoParentAlpha(1);
            Parent.SetRender(false);
            Parent.Enable = false;

			Parent.GodComp.ForceSetGod (false);
            var pos = Parent.Transform.Pos;
            pos.y = 0;
            entiyTrans.Transform.SetPos(pos, true);
            entiyTrans.Transform.FaceRight = Parent.Transform.FaceRight;

            Parent.EntityWorld.EntityManager.RemoveEntity(Parent);
            Parent.EntityWorld.EntityManager.AddEntity(entiyTrans);
			entiyTrans.SetRender(true);
			entiyTrans.Enable = true;

        }

        /// <summary>
        /// Switches to a brother for DoUniteSkill while the outgoing hero stays on the field. It
        /// uses the same CheckToSwitch rules and cooldown pattern as TrySwitchToBrother, but
        /// DoVanish is never called. The outgoing hero stays rendered and enabled, and the incoming
        /// one is enabled directly without DoAppear, so no entry skill is queued. At the end
        /// m_bInSkillSwitch is set, which blocks further team switches until UpdateInSkillSwitch
        /// handles this hero on the first Update outside a skill state.
        /// </summary>
        public void UseUniteSkill(LSEntity brother)
        {
            if (!CheckToSwitch(brother))
            {
                return;
            }
            else
            {
                if (brother == null)
                    return;

                if (Parent.MulDamageComp != null)
                    Parent.MulDamageComp.RemoveCountInters();
                Parent.Attribute.ModifyTeamCurEnergy(DataLayer.Instance.gameConfigData.m_nSwopCostEnergy);

 				// 攻击特效走战斗逻辑
                AbstractVisual.LSEffectVisual.PlaySceneEffect (m_strSwopEffect, Parent, Parent.Transform.Pos);

                brother.Visual.EnableDamageVisual = true;
                var skillLogicComponent = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                if (skillLogicComponent != null)
                {
                    skillLogicComponent.PreSkillInput = InputKeyDefine.INVALID;
                }
                if (!brother.SwitchBrother.m_bInSkillSwitch)
                    Parent.EntityWorld.EntityManager.InsertEntity(brother, Parent);

                Parent.EntityWorld.EntityCollection.SwitchBrother(brother, Parent);

				if (OnSwitchBrother != null) {
					OnSwitchBrother (brother);
				}

                brother.SetRender(true);
                brother.Enable = true;
                Parent.EntityWorld.PlayerTeamManager.OnSwitchEntity(Parent, brother);
                brother.BehaviorData.IsSameDir = Parent.BehaviorData.IsSameDir;
                // Unlike SwitchToBrotherTrue, the height is kept and the velocity is zeroed.
                var thePos = Parent.Transform.Pos;
                brother.Visual.SetPosDirect();
                brother.Transform.SetPos(thePos, true);
                brother.Transform.Vel = LSVector.Zero;
                brother.Transform.InAir = Parent.Transform.InAir;
                brother.Transform.FaceRight = Parent.Transform.FaceRight;

				brother.AISystem.SetEnableAI (Parent.AISystem.GetEnableAI());
                brother.PlayerAutoFightComp.Active();
                Parent.AISystem.SetEnableAI (false);
				brother.AISystem.Pause = Parent.AISystem.Pause;
				Parent.AISystem.ResetAIPauseCount ();
				brother.PlayerAutoFightComp.AutoFight = Parent.PlayerAutoFightComp.AutoFight;

				Parent.IsCurEntityInUse = false;
				brother.IsCurEntityInUse = true;

				brother.SwitchBrother.prevEntityTemplateID = Parent.TemplateID;

				//cmd lost update 
				Parent.CommandLostComp.SwitchToBrother (brother.CommandLostComp);
				//摄像头更新
				CheckCameraFollow(brother);

                StartSwopCD();//换人独立CD
                foreach (KeyValuePair<int, LSEntity> kp in dictBrotherEntity)
                {
                    if (kp.Value.TemplateID != brother.TemplateID)
                    {
                        kp.Value.SwitchBrother.StartCommonSwopCD();//换人CD
                    }
                }
				if (Parent.GetComponent<LSChangeSkill>() != null)
					Parent.GetComponent<LSChangeSkill>().OnSwitchHero();

                game.ProcessGameMsg<bool, object>(Parent.EntityWorld, (int)GameMsg.GameMsg_OnSwitchBrother, true, brother);
                Broadcast(DgMsgID.OnSwitchBrother, Parent, Parent.PlayerGUID,brother.BuddyID);
                brother.CollectEnergyComp.OnEnergyChange(GameData.DataLayer.Instance.miscData.switchHeroAddEnergy);
				brother.Attribute.ModifyTeamCurEnergy(GameData.DataLayer.Instance.miscData.switchHeroAddBlue);

				brother.UseItemComp.OnSwitchHero();

				int fightPoint = (int)brother.Attribute.GetAttr ((int)AttrID.fightPoint);
				game.ProcessGameMsg<LSEntity> (Parent.EntityWorld, (int)EntityMsg.SwitchEntity, brother);

				PlayerTeam.DoUniteSkill(brother, Parent);

                m_bInSkillSwitch = true;
            }
        }

        public override void Overwrite(LSComponent other)
        {
            // Restores every field from another instance, and HasOverwrite stops a second pass
            // over the same object. The dictionary contents are copied into this instance's own
            // dictionary, and a null source makes it null.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSSwitchBrother)
            {
                var com = other as LSSwitchBrother;
                if (com.dictBrotherEntity == null)
                {
                    this.dictBrotherEntity = null;
                }
                else 
                {
                    if (this.dictBrotherEntity == null)
                       this.dictBrotherEntity = new System.Collections.Generic.Dictionary<System.Int32, LSEntity>();
                    BattleLogicExtension.Overwrite(this.dictBrotherEntity,
                        com.dictBrotherEntity);
                }
                this.prevEntityTemplateID = com.prevEntityTemplateID;
                this.m_bInSwopCD = com.m_bInSwopCD;
                this.m_nSwopCD = com.m_nSwopCD;
                this.nSwopRound = com.nSwopRound;
                this.m_strSwopEffect = com.m_strSwopEffect;
                this.m_strSwopVoice = com.m_strSwopVoice;
                this.m_strSwopAudio = com.m_strSwopAudio;
                this.m_bInSwoping = com.m_bInSwoping;
                this.m_bUseFirstSkill = com.m_bUseFirstSkill;
                // Entity and team references go through SnapshotHelper rather than being assigned
                // as-is.
                this.BeTransHero =  SnapshotHelper.Overwrite_LSEntity(this.BeTransHero, com.BeTransHero);
                // The backing field is assigned directly, so the setter's copy to the team flag
                // does not run here.
                this.bInSkillSwitch = com.bInSkillSwitch;
                this.playerTeam =  SnapshotHelper.Overwrite_LSPlayerTeam(this.playerTeam, com.playerTeam);
                this.isNeedReload = com.isNeedReload;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
