/*
 * Runs a promotion scene. Active sets itself as the player-enter handler, builds portal sync, part
 * transition, cursor, monster spawner, jump points and the promotion main scene state, plugs each
 * into the message pipe, and links them by callbacks. Cleared monsters make the transition check
 * the next part, and a finished part refreshes the spawner. A portal switch stores the door id in
 * a static field and loads the destination scene. The enter handler, invoked when the promotion
 * ready state begins, places players at that door's entrance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameData;

namespace BattleLogic
{
	internal class LSPromotionSceneLogic : LSSceneLogic
	{
		/// <summary>
		/// Static, so any instance reads back the door id written by whichever instance last
		/// switched scene.
		/// </summary>
		public static int NEXT_DOORID;

		private int curSceneID;
		private int lastSceneID;
		private LSPlayerOnProtalSynchronizer playerOnProtalSync;
		private LSScenePartTransition partTransition;
		private LSSceneSpawner monsterSpawner;
		private LSSceneJumpPointSpawner jpSpawner;
		private LSState state;
		private LSPlayerCursor playerCursor;

		public LSPromotionSceneLogic(LSGame game) : base(game)
		{
		}

		public override void Active(int lastSceneID, LSScene activeScene)
		{
			// Plain assignment, so it replaces whatever handler the delegate held.
			game.GameDelegate.OnRefreshPlayerEnter = OnRefreshPlayerEnter;
			this.lastSceneID = lastSceneID;
			this.curSceneID = activeScene.SceneID;

			playerOnProtalSync = new LSPlayerOnProtalSynchronizer(game);
			PlugInMsgPipe(playerOnProtalSync);
			// Sized by the number of player seeds.
			playerOnProtalSync.Start(game.BattleSeedData.listPlayerSeeds.Count);
			playerOnProtalSync.OnSomeOneOnProtal = OnSomeOneOnProtal;
			playerOnProtalSync.OnPortalSwitch = OnPortalSwitch;

			partTransition = new LSScenePartTransition(game, curSceneID, activeScene, false);
			PlugInMsgPipe(partTransition);
			partTransition.OnScenePartFinished = OnScenePartFinished;

			playerCursor = new LSPlayerCursor(game);
			PlugInMsgPipe(playerCursor);

			monsterSpawner = new LSSceneSpawner(game, curSceneID, activeScene);
			PlugInMsgPipe(monsterSpawner);
			monsterSpawner.OnCurPartMonsCleared = OnCurPartMonsCleared;
			monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);

			jpSpawner = new LSSceneJumpPointSpawner(game, activeScene);
			PlugInMsgPipe(jpSpawner);
			jpSpawner.Init();
			jpSpawner.Refresh();

			state = new LSPromotionSceneMainState(game, LSStateName.StateMain, null);
			PlugInMsgPipe(state);
			state.Init();

			if(game.CurScene != null)
			{
				AISceneBehavior = new LSAISceneBehavior(game);
				AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
			}
		}

		/// <summary>
		/// Only AI behavior is null-checked, so Active must have run before the first tick.
		/// </summary>
		public override void UpdateLockstep()
		{
			playerOnProtalSync.UpdateLockstep();
			monsterSpawner.UpdateLockstep();
			partTransition.UpdateLockstep();
			playerCursor.UpdateLockstep();
			jpSpawner.UpdateLockstep();
			state.Update();
			if(AISceneBehavior != null)
				AISceneBehavior.UpdateLockstep();
		}
		
		public override void Deactive()
		{
			if(partTransition != null)
			{
				partTransition.Deactive();
			}

			if(playerCursor != null)
			{
				playerCursor.Deactive();
			}
			if(AISceneBehavior != null)
				AISceneBehavior.Destroy();
		}

		private void OnScenePartFinished(int partID, int batchID)
		{
			monsterSpawner.Refresh(partID, batchID);
		}

		private void OnCurPartMonsCleared()
		{
			partTransition.CheckStartToNextPart();
		}

		/// <summary>
		/// For the local player only, a joystick command with move angle -1 is sent and input
		/// commands are turned off. All players in the seat also get AI paused and collision
		/// disabled until RefreshPlayer.
		/// </summary>
		private void OnSomeOneOnProtal(int seatIndex)
		{
			if(game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex)
			{
				LSGameInput.LSCommand_Joystick.type = LSGameInputDefine.INPUT_TYPE_JOYSTICK;
				LSGameInput.LSCommand_Joystick.input = LSGameInputDefine.JOYSTICK_STATE_DOWN;
				LSGameInput.LSCommand_Joystick.moveAngle = -1;
				game.lsFramework.InputCommand(LSGameInput.LSCommand_Joystick, false, true, false);

				game.EnableInputCommand = false;
			}

			List<LSEntity> list = game.Main_EntityWorld.EntityCollection.Player;
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].SeatIndex == seatIndex)
				{
					list[i].AISystem.Pause = true;
					game.Main_EntityWorld.CollisionManager.SetCollideeEnable(list[i], false);
				}
			}
		}

		private void OnPortalSwitch(int doorID)
		{
			// OnRefreshPlayerEnter restarts it after players are placed.
			if(partTransition != null)
			{
				partTransition.Deactive();
			}

			NEXT_DOORID = doorID;
			// Looked up in the current scene; OnRefreshPlayerEnter later looks up the same id
			// under lastSceneID.
			DoorInfo door = DataLayer.Instance.doorData.GetDoorInfo(curSceneID, doorID);
			int destSceneID = door.nDestStageId;

			game.SwitchScene(destSceneID, false);

			// Every player's AI is paused across the switch.
			List<LSEntity> list = game.Main_EntityWorld.EntityCollection.Player;
			for(int i = 0; i < list.Count; i++)
			{
				list[i].AISystem.Pause = true;
			}
		}

		private void OnRefreshPlayerEnter()
		{
			DoorInfo door = DataLayer.Instance.doorData.GetDoorInfo(lastSceneID, NEXT_DOORID);
			RefreshPlayer(new EntranceParam(door.enter));
			if(partTransition != null)
			{
				partTransition.Active();
			}

			if(playerCursor != null)
			{
				playerCursor.Active();
			}
		}

		/// <summary>
		/// Every player is put at start position 0 of the entrance, gets the scene-change message
		/// sent up, and has collision turned back on. The camera target follows the local player,
		/// and smoothing is set once after the loop.
		/// </summary>
		private void RefreshPlayer(EntranceParam entrance)
		{
			List<LSEntity> list = game.Main_EntityWorld.EntityCollection.Player;
			for(int i = 0; i < list.Count; i++)
			{
				list[i].Transform.SetPos(entrance.GetStartPos(0), false);
				list[i].ProcessMsg<EntranceParam>(LSGameMessageID.LSGameMessage_SceneChange, entrance, MsgDispatchDir.MDD_Up);
				if(list[i].IsLocalPlayer)
					LSSingleton<CameraManager>.Instance.SetTargetPos(LSDataHelper.LSVector2U3DVector(list[i].Transform.Pos));
				game.Main_EntityWorld.CollisionManager.SetCollideeEnable(list[i], true);
			}
			LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
		}
	}
}
