/*
 * Drives the free-fight mode of the battle logic. LSFreeFightCopyLogic builds the copy-level state
 * machine and picks a 2v2 or PvP over-condition. Its main state goes from normal play to a pause
 * action, then to an end show, then to scoring, which calls GameOver. LSFreeFightSceneLogic spawns
 * scene entities, styles them by comparing their camp with the local player's camp, and places the
 * players. Its scene state runs a scripted intro (entrance, two team poses, countdown, turn back)
 * before normal fighting, where a server score push raises the game-over check. An extra KOF main
 * state switches rounds on server pushes and messages.
 */
using System;
using System.Collections.Generic;
using GameData;
using Tableload;

namespace BattleLogic
{
	/// <summary>
	/// Copy-level state machine. The end show is entered only after both the game-over check
	/// message and the end of the pause action have arrived, in either order. The score sub-state
	/// follows once the end show finishes.
	/// </summary>
	public class LSFreeFightCopyMainState : LSState
	{
		/// <summary>
		/// Cleared once the end show is entered, so OnUpdate makes that transition only once.
		/// </summary>
		private bool needCheckOver;

		/// <summary>
		/// Set by OnGameOver, which the scene's normal state triggers through
		/// GMSG_T3_CHECK_GAME_OVER after a server score push.
		/// </summary>
		private bool bGetScoreNtf;

		/// <summary>
		/// Set when GMSG_T3_TS_PAUSEACTION_END arrives.
		/// </summary>
		private bool bPauseActionOver;

		public LSFreeFightCopyMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
			needCheckOver = true;
			bGetScoreNtf = false;
			bPauseActionOver = false;
		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
			// The flags are reset here as well as in the constructor, so a re-initialised state
			// starts its sequence over. Sub-states must be added before SetSubState selects one.
			needCheckOver = true;
			bGetScoreNtf = false;
			bPauseActionOver = false;
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TSPORTS_NORMAL, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PAUSEACTION, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TSPORTS_ENDSHOWING, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_FREEFIGHT_SCORE, this));
			base.OnStateInit();
			SetSubState(LSCopyStateType.CST_TSPORTS_NORMAL);
			RegisterMsg<LSEntity, LSEntity>(GMsgID.GMSG_T3_CHECK_GAME_OVER, OnGameOver);
			RegisterMsg(GMsgID.GMSG_T3_TS_ENDSHOW_END, OnEndShowingEnd);
			RegisterMsg<LSPauseActionParam>(GMsgID.GMSG_T3_TS_PAUSEACTION_END, OnPauseActionCameraEnd);
			RegisterMsg<FFGameOverType>(GMsgID.GMSG_T3_FREEFIGHT_GAMEOVER, GotoPauseAction);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// For example, if the score message arrives first and the pause action ends two
			// updates later, the move happens on the first update after both flags are true.
			if (needCheckOver && bPauseActionOver && bGetScoreNtf)
			{
				game.OverLog(" LSFreeFightCopyMainState  OnUpdate GotoShowing ");
				GotoSubState(LSCopyStateType.CST_TSPORTS_ENDSHOWING);
				needCheckOver = false;
			}
		}

		public void OnGameOver(LSEntity DeadTag = null, object args = null)
		{
			game.OverLog(" LSFreeFightCopyMainState  OnGameOver");
			bGetScoreNtf = true;
		}

		private void GotoPauseAction(FFGameOverType type)
		{
			game.OverLog(" LSFreeFightCopyMainState  GotoPauseAction");
			LSPauseActionParam lSPauseActionParam = new LSPauseActionParam();
			lSPauseActionParam.type = type;
			// The screen effect is shown only for the Dead game-over type. The UI tip is always
			// shown.
			lSPauseActionParam.showScreenEffect = type == FFGameOverType.Dead;
            lSPauseActionParam.showUITip = true;
			GotoSubState(LSCopyStateType.CST_PAUSEACTION, lSPauseActionParam);
		}

		public void OnPauseActionCameraEnd(LSPauseActionParam param)
		{
			game.OverLog(" LSFreeFightCopyMainState  OnPauseActionCameraEnd");
			bPauseActionOver = true;
		}

		public void OnEndShowingEnd()
		{
			game.OverLog(" LSFreeFightCopyMainState  OnEndShowingEnd");
			GotoSubState(LSCopyStateType.CST_FREEFIGHT_SCORE);
		}

		public override void Overwrite(LSState other)
		{
			// Once HasOverwrite reports true, further calls do nothing.
			if (HasOverwrite())
			{
				return;
			}
			if (other is LSFreeFightCopyMainState)
			{
				LSFreeFightCopyMainState lSFreeFightCopyMainState = other as LSFreeFightCopyMainState;
				// The three flags are copied so the overwritten state resumes at the same point of
				// the end sequence.
				needCheckOver = lSFreeFightCopyMainState.needCheckOver;
				bGetScoreNtf = lSFreeFightCopyMainState.bGetScoreNtf;
				bPauseActionOver = lSFreeFightCopyMainState.bPauseActionOver;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}

	/// <summary>
	/// Final copy sub-state. Entering it turns player AI off and ends the game with the server's
	/// verdict. Leaving it opens the settlement panel.
	/// </summary>
	public class LSFreeFightCopyState_Score : LSCopyState
	{
		public LSFreeFightCopyState_Score(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent, null)
		{
		}

		protected override void OnUpdate()
		{
		}

		protected override void OnStateBegin(object[] parameter)
		{
			// Only the two free-fight delegate types carry OnEnablePlayerAI. Any other delegate
			// type skips this step.
			if (game.GameDelegate is LSDelegate_FreeFight)
			{
				Action<bool> onEnablePlayerAI = (game.GameDelegate as LSDelegate_FreeFight).OnEnablePlayerAI;
				if (onEnablePlayerAI != null)
				{
					onEnablePlayerAI(obj: false);
				}
			}
			else if (game.GameDelegate is LSDelegate_FreeFight_2v2)
			{
				Action<bool> onEnablePlayerAI2 = (game.GameDelegate as LSDelegate_FreeFight_2v2).OnEnablePlayerAI;
				if (onEnablePlayerAI2 != null)
				{
					onEnablePlayerAI2(obj: false);
				}
			}
			// A true ServerBattleWin gives PlayerWin, and anything else gives EnemyWin.
			LSGame.GameOverResult result = ((!game.Main_EntityWorld.MatchFightRecord.ServerBattleWin) ? LSGame.GameOverResult.EnemyWin : LSGame.GameOverResult.PlayerWin);
			game.GameOver(result);
		}

		protected override void OnStateEnd()
		{
			Broadcast<string>(DgMsgID.UI_OPEN_PANEL, "UIUnitedSettlementCtrl");
		}
	}

	/// <summary>
	/// Copy-level logic. Active builds the main state and the over-condition and subscribes to
	/// scene activation. UpdateLockstep advances the state each lockstep. Deactive removes the
	/// subscription.
	/// </summary>
	internal class LSFreeFightCopyLogic : LSCopyLogic
	{
		private LSState copyState;

		private LSCopyOverCondition copyOverCondition;

		public LSFreeFightCopyLogic(LSGame game)
			: base(game)
		{
		}

		public override void Active(int copyID)
		{
			// The state is created with id 1 and no parent, then initialised before it joins the
			// message pipe.
			copyState = new LSFreeFightCopyMainState(game, 1, null);
			copyState.Init();
			PlugInMsgPipe(copyState);
			// The 2v2 seed type gets the 2v2 condition, and every other seed type uses the PvP
			// condition.
			if (game.seedType == CopyAndSceneType.free_fight_2v2)
			{
				copyOverCondition = new LS2v2CopyOverCondition(game, copyID);
			}
			else
			{
				copyOverCondition = new LSPvpCopyOverCondition(game, copyID);
			}
			PlugInMsgPipe(copyOverCondition);
			game.GameDelegate.OnSceneActived += OnSceneActived;
		}

		public override void Deactive()
		{
			game.GameDelegate.OnSceneActived -= OnSceneActived;
		}

		public override void UpdateLockstep()
		{
			if (copyState != null)
			{
				copyState.Update();
			}
		}

		public void OnSceneActived(int sceneID, LSScene activeScene)
		{
			// copyOverCondition is set only in Active, so a scene activation before Active would
			// hit a null.
			copyOverCondition.ActiveScene(sceneID);
		}
	}

	/// <summary>
	/// Scene-level logic. It owns the scene state machine, the scene AI behaviour and the monster
	/// spawner, and lays out players whenever OnRefreshPlayerEnter fires.
	/// </summary>
	internal class LSFreeFightSceneLogic : LSSceneLogic
	{
		private int curSceneID;

		private int lastSceneID;

		private LSState state;

		private LSSceneSpawner monsterSpawner;

		public LSFreeFightSceneLogic(LSGame game)
			: base(game)
		{
		}

		public override void Active(int lastSceneID, LSScene activeScene)
		{
			// Subscribing here makes the ready state's OnRefreshPlayerEnter call run
			// RefreshPlayer.
			game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;
			this.lastSceneID = lastSceneID;
			curSceneID = activeScene.SceneID;
			state = new LSFreeFightSceneMainState(game, 1, null);
			PlugInMsgPipe(state);
			state.Init();
			// The scene AI behaviour exists only when a current scene is loaded. The update and
			// deactivate paths null-check it for that reason.
			if (game.CurScene != null)
			{
				AISceneBehavior = new LSAISceneBehavior(game);
				AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
			}
			monsterSpawner = new LSSceneSpawner(game, curSceneID, activeScene);
			// The callback is set before Refresh, so entities spawned by this first refresh are
			// styled too.
			monsterSpawner.OnEntitySpawnered = OnEntitySpawnered;
			PlugInMsgPipe(monsterSpawner);
			monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);
		}

		private void OnEntitySpawnered(LSEntity e)
		{
			// Placement data is looked up by the entity's BuddyID. Without it, only the monster
			// and pit settings below apply.
			PlaceEntityInfo placeEntityInfo = game.CurScene.GetPlaceEntityInfo((int)e.BuddyID);
			if (placeEntityInfo != null)
			{
				// Camp 5 is used as the reference camp when there is no local entity. For example,
				// with a self camp of 6, an entity in camp 6 gets the ally variants and one in
				// camp 5 gets the enemy ones.
				int num = 5;
				if (game.Main_EntityWorld.EntitySelf != null)
				{
					num = game.Main_EntityWorld.EntitySelf.Camp;
				}
				string bloodSpr = ((num == e.Camp) ? placeEntityInfo.allyBloodSpr : placeEntityInfo.enemyBloodSpr);
				if (e.HudComp != null)
				{
					e.HudComp.SetUse(false, true, false, bloodSpr, false, false, false);
				}
				string text = ((num == e.Camp) ? placeEntityInfo.allyMainTexture : placeEntityInfo.enemyMainTexture);
				if (!string.IsNullOrEmpty(text))
				{
					// The names of the side's exception textures are collected so
					// ChangeAllMainTextureExcept leaves them alone. Each one then receives its own
					// listed texture.
					List<ObjectMainTexture> list = ((num == e.Camp) ? placeEntityInfo.lstAllyExceptTextures : placeEntityInfo.lstEnemyExceptTextures);
					List<string> list2 = null;
					if (list != null)
					{
						list2 = new List<string>();
						for (int i = 0; i < list.Count; i++)
						{
							list2.Add(list[i].name);
						}
					}
					if (e.Avatar != null)
					{
						e.Avatar.ChangeAllMainTextureExcept(text, list2);
					}
					if (list != null)
					{
						for (int j = 0; j < list.Count; j++)
						{
							if (e.Avatar != null)
							{
								e.Avatar.ChangeMainTexture(list[j].name, list[j].texture);
							}
						}
					}
				}
				// The icon is replaced only when both the ally and the enemy icons are configured.
				if (!string.IsNullOrEmpty(placeEntityInfo.allyIcon) && !string.IsNullOrEmpty(placeEntityInfo.enemyIcon))
				{
					e.Attribute.Icon = ((num == e.Camp) ? placeEntityInfo.allyIcon : placeEntityInfo.enemyIcon);
				}
				if (!string.IsNullOrEmpty(placeEntityInfo.allyEnemyAltas))
				{
					e.Attribute.IconAtlas = placeEntityInfo.allyEnemyAltas;
				}
				// The warning component is added only when local warnings exist. Skill warnings
				// are then chosen by side and may be null.
				if (placeEntityInfo.lstLocalEffectWarningItems != null)
				{
					AbstractVisual.LSEffectWarning lSEffectWarning = e.AddComponent<AbstractVisual.LSEffectWarning>();
					lSEffectWarning.AddLocalEffectWarning(placeEntityInfo.lstLocalEffectWarningItems);
					lSEffectWarning.AddSkillEffectWarning((num == e.Camp) ? placeEntityInfo.lstAllySkillEffectWarningItems : placeEntityInfo.lstEnemySkillEffectWarningItems);
					lSEffectWarning.AttachToWorld();
				}
				if (!string.IsNullOrEmpty(placeEntityInfo.child_monter_entitys))
				{
					LSChild_MonterComp lSChild_MonterComp = e.AddComponent<LSChild_MonterComp>();
					lSChild_MonterComp.Parse(placeEntityInfo.child_monter_entitys);
					lSChild_MonterComp.AttachToWorld();
				}
			}
			// These settings depend only on entity type, not on placement data.
			if (e.IsMonster)
			{
				e.SteadyComp.ForceSetSteady(isForceSteady: true);
				e.BehaviorData.EnableDeadFlashing = true;
				e.BehaviorData.EnableSteadyEff = false;
				e.HudComp.EnableBloodFadeOutEff = false;
				e.Attribute.SetAttr(AttrID.AID_IGNORE_BLOCK_RATE, 999999999);
			}
			if (e.IsPit)
			{
				e.Visual.EnableDamageVisual = false;
				e.BehaviorData.EnableDeadFlashing = true;
				e.BehaviorData.ImmuneSkillDamage = true;
				e.AISystem.LockTargetInSight = true;
				e.AISystem.SetTargetingMethod(LSTargetingMethodType.TARGET_LOW_HP_PERCENT);
			}
		}

		/// <summary>
		/// state is used without a null check, so Active must run before the first lockstep.
		/// </summary>
		public override void UpdateLockstep()
		{
			state.Update();
			if (monsterSpawner != null)
			{
				monsterSpawner.UpdateLockstep();
			}
			if (AISceneBehavior != null)
			{
				AISceneBehavior.UpdateLockstep();
			}
		}

		/// <summary>
		/// Deactive releases the spawner callback, the delegate subscription and the AI behaviour.
		/// The states are left as they are.
		/// </summary>
		public override void Deactive()
		{
			if (monsterSpawner != null)
			{
				monsterSpawner.OnEntitySpawnered = null;
			}
			game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
			if (AISceneBehavior != null)
			{
				AISceneBehavior.Destroy();
			}
		}

		private void OnRefreshPlayerEnter()
		{
			RefreshPlayer();
		}

		/// <summary>
		/// Lays out the fighting players and the watching players. It disables their AI, switches
		/// them to the "pvp" behaviour, colours their names, hides their switch brothers, and parks
		/// camp 20 entities at the watch positions.
		/// </summary>
		private void RefreshPlayer()
		{
			List<LSEntity> list = new List<LSEntity>();
			list.AddRange(game.Main_EntityWorld.EntityCollection.Player);
			list.AddRange(game.Main_EntityWorld.EntityCollection.WatchPlayer);
			// Counts camp 20 entities so far and serves as the watch-position index. The first
			// goes to GetWatchPos(0), the second to GetWatchPos(1), and so on.
			int num = 0;
			for (int i = 0; i < list.Count; i++)
			{
				LSEntity lSEntity = list[i];
				if (lSEntity == null)
				{
					continue;
				}
				game.delegateStatic.ActiveEntityEnter(lSEntity, lSEntity.PosIndex, false);
				lSEntity.AISystem.SetEnableAI(false);
				lSEntity.Director.SetBehavior("pvp");
				// Names are red only when a local entity exists and the camps differ, and white
				// otherwise.
				if (game.Main_EntityWorld.EntitySelf != null)
				{
					if (game.Main_EntityWorld.EntitySelf.Camp != lSEntity.Camp)
					{
						lSEntity.HudComp.SetNameColor(LColor.red);
					}
					else
					{
						lSEntity.HudComp.SetNameColor(LColor.white);
					}
				}
				else
				{
					lSEntity.HudComp.SetNameColor(LColor.white);
				}
				Dictionary<int, LSEntity> brothers = lSEntity.SwitchBrother.GetBrothers();
				foreach (KeyValuePair<int, LSEntity> item in brothers)
				{
					item.Value.SetRender(false);
					item.Value.Enable = false;
					item.Value.AISystem.SetEnableAI(false);
				}
				if (lSEntity.Camp == 20)
				{
					lSEntity.Transform.SetPos(game.CurScene.GetWatchPos(num), false);
					lSEntity.Transform.FaceRight = true;
					lSEntity.Behavior.StateMain.GotoSubState(LSStateID.LST_WATCH);
					num++;
				}
			}
			// Sets the free-fight name placement for every entity the team manager reports.
			List<LSEntity> allEntitys = game.Main_EntityWorld.PlayerTeamManager.GetAllEntitys();
			if (allEntitys != null && allEntitys.Count > 0)
			{
				for (int j = 0; j < allEntitys.Count; j++)
				{
					game.delegateStatic.SetPlayerNamePosInfo(allEntitys[j], eNamePosInfoType.NAMEPOS_TYPE_FREE_FIGHT);
				}
			}
			LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
		}
	}

	/// <summary>
	/// Scene state machine with a ready sub-state and a normal sub-state, starting in ready.
	/// </summary>
	public class LSFreeFightSceneMainState : LSState
	{
		public LSFreeFightSceneMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_FREEFIGHT_READY, this));
			AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_FREEFIGHT_NORMAL, this));
			base.OnStateInit();
			// The sub-states are added before this selection, as SetSubState requires.
			SetSubState(LSSceneStateType.SST_FREEFIGHT_READY);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite())
			{
				return;
			}
			if (other is LSFreeFightSceneMainState)
			{
				LSFreeFightSceneMainState lSFreeFightSceneMainState = other as LSFreeFightSceneMainState;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}

	/// <summary>
	/// Scripted intro. hero_enter moves to teamReady_1 when a hero entry finishes. Camp 5, then
	/// camp 6, pose in turn, each step waiting for acks from every player in the step. pose counts
	/// down, back turns all players around, and the last back ack moves to finished and starts the
	/// fight.
	/// </summary>
	public class LSFreeFightScene_Ready : LSState
	{
		private enum ReadyState
		{
			hero_enter = 0,
			teamReady_1 = 1,
			teamReady_2 = 2,
			pose = 3,
			back = 4,
			finished = 5
		}

		/// <summary>
		/// Starts as finished, so OnHeroEnterFinished ignores entry messages until OnStateBegin
		/// sets hero_enter.
		/// </summary>
		private ReadyState state = ReadyState.finished;

		/// <summary>
		/// GUIDs still awaited in the current step. Ack handlers remove one each and advance when
		/// the list is empty.
		/// </summary>
		private List<long> needCheckPlayerIds = new List<long>();

		/// <summary>
		/// Number of OnUpdate ticks spent in pose before the turn back.
		/// </summary>
		private readonly int COUNT_DOWN_TIME = 15;

		private int elapseTime;

		public LSFreeFightScene_Ready(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
			elapseTime = 0;
		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
			RegisterMsg<long>(GMsgID.GMSG_T3_HERO_ENTERED, OnHeroEnterFinished);
			RegisterMsg<long>(GMsgID.GMSG_T3_SNG_ALL_ACTING_OVER, OnHeroPoseActingOver);
			RegisterMsg<long>(GMsgID.GMSG_T3_SNG_ACTION_OVER, OnHeroPoseOver);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			elapseTime = COUNT_DOWN_TIME;
			state = ReadyState.hero_enter;
			game.delegateStatic.InitCameraPos();
			// This invokes RefreshPlayer through the scene logic's subscription before input is
			// disabled.
			if (game.GameDelegate.OnRefreshPlayerEnter != null)
			{
				game.GameDelegate.OnRefreshPlayerEnter();
			}
			game.EnableInputCommand = false;
			game.ResetKeyBoardKeyUp();
			// If the server has already pushed a score, the intro is skipped and play goes
			// straight to the normal state.
			if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
			{
				GotoBrotherState(LSSceneStateType.SST_FREEFIGHT_NORMAL);
			}
			Action onJoinVoiceRoom = game.GameDelegate.OnJoinVoiceRoom;
			if (onJoinVoiceRoom != null)
			{
				onJoinVoiceRoom();
			}
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
			game.EnableInputCommand = true;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Ticks only in pose. Starting from 15, the 15th update reaches 0 and triggers back.
			if (state == ReadyState.pose && elapseTime > 0)
			{
				elapseTime--;
				if (elapseTime == 0)
				{
					state = ReadyState.back;
					OnSwitchState();
				}
			}
		}

		public void OnHeroEnterFinished(long playerGuid)
		{
			if (state != ReadyState.hero_enter)
			{
				return;
			}
			foreach (LSEntity item in game.Main_EntityWorld.EntityCollection.Player)
			{
				item.Behavior.StateMain.GotoSubState(LSStateID.LST_IDLE);
			}
			// In ShowRole view, the sport loading panel and the 2v2 loading panel stay visible
			// while all others are hidden.
			if (game.BattleSeedData.selfView == RoomAngleOfView.ShowRole)
			{
				List<string> list = new List<string>();
				list.Add(UIConfig.UGUI_Sport_LoadingCtrl.ToString());
				list.Add(UIConfig.UIFreeFightBattleLoading2v2Ctrl.ToString());
				game.delegateStatic.OnHideAllPanelExcept(list);
			}
			else
			{
				game.delegateStatic.OnHideAllPanel();
			}
			state = ReadyState.teamReady_1;
			OnSwitchState();
		}

		private void OnHeroPoseActingOver(long uid)
		{
			// Removing a GUID that is absent changes nothing. The step advances only once the list
			// is empty.
			needCheckPlayerIds.Remove(uid);
			if (needCheckPlayerIds.Count <= 0)
			{
				if (state == ReadyState.teamReady_1)
				{
					state = ReadyState.teamReady_2;
				}
				else if (state == ReadyState.teamReady_2)
				{
					state = ReadyState.pose;
				}
				// After pose is set, OnSwitchState has no case for it, so nothing happens until
				// the countdown fires.
				OnSwitchState();
			}
		}

		private void OnHeroPoseOver(long uid)
		{
			// Advances on the list emptying, whatever the current state, then starts the fight UI,
			// the clock and the countdown before moving to the normal state.
			needCheckPlayerIds.Remove(uid);
			if (needCheckPlayerIds.Count <= 0)
			{
				state = ReadyState.finished;
				game.delegateStatic.OnCameraFollow(false, 8f);
				if (game.GameDelegate.OnReqShowFightHeadUI != null)
				{
					game.GameDelegate.OnReqShowFightHeadUI();
				}
				if (game.GameDelegate.OnBeginFightClock != null)
				{
					game.GameDelegate.OnBeginFightClock();
				}
				if (game.GameDelegate.OnReqStartFightCountDown != null)
				{
					game.GameDelegate.OnReqStartFightCountDown(true);
				}
				GotoBrotherState(LSSceneStateType.SST_FREEFIGHT_NORMAL);
			}
		}

		private void OnSwitchState()
		{
			// Each case refills needCheckPlayerIds with the players that must ack the new step.
			// Camp 5 is used for teamReady_1, camp 6 for teamReady_2, and every player for back.
			switch (state)
			{
			case ReadyState.teamReady_1:
				needCheckPlayerIds.Clear();
				foreach (LSEntity item in game.Main_EntityWorld.EntityCollection.Player)
				{
					if (item.Camp == 5)
					{
						needCheckPlayerIds.Add(item.PlayerGUID);
						item.ShadowComp.SetRender(true);
						item.Behavior.StateMain.GotoSubState(LSStateID.LST_POSE_LOOP);
					}
				}
				break;
			case ReadyState.teamReady_2:
				needCheckPlayerIds.Clear();
				foreach (LSEntity item2 in game.Main_EntityWorld.EntityCollection.Player)
				{
					if (item2.Camp == 6)
					{
						needCheckPlayerIds.Add(item2.PlayerGUID);
						item2.ShadowComp.SetRender(true);
						item2.Behavior.StateMain.GotoSubState(LSStateID.LST_POSE_LOOP);
					}
				}
				break;
			case ReadyState.back:
				needCheckPlayerIds.Clear();
				{
					foreach (LSEntity item3 in game.Main_EntityWorld.EntityCollection.Player)
					{
						needCheckPlayerIds.Add(item3.PlayerGUID);
						item3.Behavior.StateMain.GotoSubState(LSStateID.LST_BACK_LOOP);
					}
					break;
				}
			case ReadyState.finished:
				break;
			}
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite())
			{
				return;
			}
			if (other is LSFreeFightScene_Ready)
			{
				LSFreeFightScene_Ready lSFreeFightScene_Ready = other as LSFreeFightScene_Ready;
				state = lSFreeFightScene_Ready.state;
				// A null list on the source is mirrored. Otherwise the contents are copied into an
				// existing or new list.
				if (lSFreeFightScene_Ready.needCheckPlayerIds == null)
				{
					needCheckPlayerIds = null;
				}
				else
				{
					if (needCheckPlayerIds == null)
					{
						needCheckPlayerIds = new List<long>();
					}
					needCheckPlayerIds.Overwrite(lSFreeFightScene_Ready.needCheckPlayerIds);
				}
				elapseTime = lSFreeFightScene_Ready.elapseTime;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}

	/// <summary>
	/// Normal fighting state. It enables AI and attack on entry, forwards server score pushes as
	/// game-over checks, and closes the start countdown after a fixed number of updates.
	/// </summary>
	public class LSFreeFightScene_Normal : LSState
	{
		private int closeTime;

		public LSFreeFightScene_Normal(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
			closeTime = 0;
		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			if (game.GameDelegate is LSDelegate_FreeFight)
			{
				Action<bool> onEnablePlayerAI = (game.GameDelegate as LSDelegate_FreeFight).OnEnablePlayerAI;
				if (onEnablePlayerAI != null)
				{
					onEnablePlayerAI(obj: true);
				}
			}
			else if (game.GameDelegate is LSDelegate_FreeFight_2v2)
			{
				Action<bool> onEnablePlayerAI2 = (game.GameDelegate as LSDelegate_FreeFight_2v2).OnEnablePlayerAI;
				if (onEnablePlayerAI2 != null)
				{
					onEnablePlayerAI2(obj: true);
				}
			}
			if (game.GameDelegate.OnReqShowFightContrlUI != null)
			{
				game.GameDelegate.OnReqShowFightContrlUI();
			}
			List<LSEntity> player = game.Main_EntityWorld.EntityCollection.Player;
			for (int i = 0; i < player.Count; i++)
			{
				player[i].BehaviorData.IsSameDir = true;
				player[i].Behavior.StateMain.GotoSubState(LSStateID.LST_ATTACK);
			}
			// The start countdown opened by the ready state is switched off after 120 updates.
			closeTime = 120;
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
			{
				// The flag is cleared before the message is sent, so each push produces one check.
				// LSFreeFightCopyMainState receives it as OnGameOver.
				game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage = false;
				game.ProcessGameMsg<LSEntity, LSEntity>(null, GMsgID.GMSG_T3_CHECK_GAME_OVER, null, null);
			}
			if (closeTime > 0)
			{
				closeTime--;
				if (closeTime == 0)
				{
					CloseCountDown();
				}
			}
		}

		private void CloseCountDown()
		{
			if (game.GameDelegate.OnReqStartFightCountDown != null)
			{
				game.GameDelegate.OnReqStartFightCountDown(false);
			}
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite())
			{
				return;
			}
			if (other is LSFreeFightScene_Normal)
			{
				LSFreeFightScene_Normal lSFreeFightScene_Normal = other as LSFreeFightScene_Normal;
				closeTime = lSFreeFightScene_Normal.closeTime;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}

	/// <summary>
	/// OnEnablePlayerAI is called with true by the normal state and with false by the score state.
	/// </summary>
	public class LSDelegate_FreeFight : LSGameDelegate
	{
		public Action<bool> OnEnablePlayerAI;

		public Action OnChangeCameraFollow;
	}
	public class LSDelegate_FreeFight_2v2 : LSGameDelegate
	{
		public Action<bool> OnEnablePlayerAI;

		public Action OnChangeCameraFollow;
	}

	/// <summary>
	/// KOF copy state machine. It starts in normal and goes to round over on a server score push or
	/// on GMSG_T3_KOF_ROUND_OVER, passing the latest fight result. It returns to normal on
	/// GMSG_T3_KOF_NEXT_ROUND.
	/// </summary>
	public class LSKofCopyMainState : LSState
	{
		public LSKofCopyMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
			RegisterMsg(GMsgID.GMSG_T3_KOF_NEXT_ROUND, OnGotoNormal);
			RegisterMsg(GMsgID.GMSG_T3_KOF_ROUND_OVER, OnGotoRoundOver);
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_NONE, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_KOF_NORMAL, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_KOF_ROUNDOVER, this));
			AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_KOF_SCORE, this));
			base.OnStateInit();
			SetSubState(LSCopyStateType.CST_KOF_NORMAL);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Clearing the flag first limits each push to a single round-over transition.
			if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
			{
				game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage = false;
				GotoSubState(LSCopyStateType.CST_KOF_ROUNDOVER, game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult());
			}
		}

		public void OnGotoNormal()
		{
			GotoSubState(LSCopyStateType.CST_KOF_NORMAL);
		}

		public void OnGotoRoundOver()
		{
			GotoSubState(LSCopyStateType.CST_KOF_ROUNDOVER, game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult());
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite())
			{
				return;
			}
			if (other is LSKofCopyMainState)
			{
				LSKofCopyMainState lSKofCopyMainState = other as LSKofCopyMainState;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
