/*
 * Runs a practice scene. Active wires portal sync, part transition, cursor, monster spawner, jump
 * points, target change, NPC spawner and a main scene state into the message pipe and links them
 * by callbacks: cleared monsters make the transition check the next part, and a finished part
 * refreshes the spawner with its part and batch. A portal switch stores the door id and loads the
 * destination scene, whose enter handler reads that id to place players at the entrance. A
 * load-scene request freezes the lockstep tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameData;

namespace BattleLogic
{
	internal class LSPracticeSceneLogic : LSSceneLogic
	{
		private int curSceneID;
		private int lastSceneID;
		private LSPlayerOnProtalSynchronizer playerOnProtalSync;
		private LSSceneSpawner monsterSpawner;
		private LSScenePartTransition partTransition;
		private LSPlayerCursor playerCursor;
		private LSSceneJumpPointSpawner jpSpawner;
		private LSSceneNpcSpawner npcSpawner;
		private LSState state;
		private LSPracticleChangeTarget changeTarget;
		private bool stopLogic = false;

		public LSPracticeSceneLogic(LSGame game) : base(game)
		{
		}

		public override void Active(int lastSceneID, LSScene activeScene)
		{
			// Cleared on every activation, since OnStopSceneLogic sets it and nothing else resets
			// it.
			stopLogic = false;
			game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;
			game.GameDelegate.OnRequestLoadScene += OnStopSceneLogic;
			this.lastSceneID = lastSceneID;
			this.curSceneID = activeScene.SceneID;

			playerOnProtalSync = new LSPlayerOnProtalSynchronizer(game);
			PlugInMsgPipe(playerOnProtalSync);
			// Sized by the number of player seeds in the battle seed data.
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
			// Spawning starts at the active scene's current part and batch.
			monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);

			jpSpawner = new LSSceneJumpPointSpawner(game, activeScene);
			PlugInMsgPipe(jpSpawner);
			jpSpawner.Init();
			jpSpawner.Refresh();

            changeTarget = new LSPracticleChangeTarget(game, activeScene);
            changeTarget.Init();
            PlugInMsgPipe(changeTarget);

            npcSpawner = new LSSceneNpcSpawner(game, activeScene);
			PlugInMsgPipe(npcSpawner);
			npcSpawner.Refresh();

			state = new LSPracticeSceneMainState(game, LSStateName.StateMain, null);
			PlugInMsgPipe(state);
			state.Init();

			// AI scene behavior is built only when the game has a current scene, and every later
			// use checks it for null.
			if(game.CurScene != null)
			{
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }
		}
		
		public override void Deactive()
		{
			// Unsubscribes both handlers added in Active, then stops transition, cursor and AI
			// behavior; the other components are left as they are.
			game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            game.GameDelegate.OnRequestLoadScene -= OnStopSceneLogic;

			if(partTransition != null)
				partTransition.Deactive();

			if(playerCursor != null)
				playerCursor.Deactive();
            if (AISceneBehavior != null) AISceneBehavior.Destroy();
        }

		public override void UpdateLockstep()
		{
			// Set by a load-scene request; after that, no component below is ticked until the next
			// Active.
			if(stopLogic)
				return;
			if(playerOnProtalSync != null)
				playerOnProtalSync.UpdateLockstep();
			if(monsterSpawner != null)
				monsterSpawner.UpdateLockstep();
			if(partTransition != null)
				partTransition.UpdateLockstep();
			if(playerCursor != null)
				playerCursor.UpdateLockstep();
			if(jpSpawner != null)
				jpSpawner.UpdateLockstep();
			if(state != null)
				state.Update();
            if (AISceneBehavior != null) AISceneBehavior.UpdateLockstep();
        }

		private void OnSomeOneOnProtal(int seatIndex)
		{
			// For the local player only: a joystick command with move angle -1 is sent, and input
			// commands are then turned off.
			if(game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex)
			{
				LSGameInput.LSCommand_Joystick.type = LSGameInputDefine.INPUT_TYPE_JOYSTICK;
				LSGameInput.LSCommand_Joystick.input = LSGameInputDefine.JOYSTICK_STATE_DOWN;
				LSGameInput.LSCommand_Joystick.moveAngle = -1;
				game.lsFramework.InputCommand(LSGameInput.LSCommand_Joystick, false, true, false);

				game.EnableInputCommand = false;
			}

			// Every player in that seat has AI paused and its collidee collision disabled;
			// RefreshPlayer turns collision back on.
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
			SwitchScene(doorID);
		}

		private void SwitchScene(int doorID)
		{
			// Stopped before the switch; OnRefreshPlayerEnter activates it again once players are
			// placed.
			if(partTransition != null)
			{
				partTransition.Deactive();
			}

			// Stored on the game model so the next scene's enter handler can look up the same
			// door, keyed by the scene just left.
			game.GameModel.NEXT_DOORID = doorID;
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

		private void OnScenePartFinished(int partID, int batchID)
		{
			monsterSpawner.Refresh(partID, batchID);
		}

		private void OnCurPartMonsCleared()
		{
			partTransition.CheckStartToNextPart();
		}

		private void OnStopSceneLogic(int sceneID)
		{
			stopLogic = true;
		}

		private void OnRefreshPlayerEnter()
		{
			// lastSceneID is the scene the door belongs to, so the door id stored by SwitchScene
			// there finds its entrance here.
			DoorInfo door = DataLayer.Instance.doorData.GetDoorInfo(lastSceneID, game.GameModel.NEXT_DOORID);
			RefreshPlayer(new EntranceParam(door.enter));

			(game.GameDelegate as LSDelegate_Practice).OnStopMonsterAi(true);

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
		/// All players go idle, stand on start position 0 of the entrance, get the scene-change
		/// message sent up, and regain ground pick and collision. The camera target moves to the
		/// local player, and smoothing is set once after the loop.
		/// </summary>
		private void RefreshPlayer(EntranceParam entrance)
		{
			List<LSEntity> list = game.Main_EntityWorld.EntityCollection.Player;
			for(int i = 0; i < list.Count; i++)
			{
				list[i].Behavior.StateMain.GotoSubState(LSBehaviorDefine.BHVS_IDLE);
				list[i].Transform.SetPos(entrance.GetStartPos(0), false);
				list[i].ProcessMsg<EntranceParam>(LSGameMessageID.LSGameMessage_SceneChange, entrance, MsgDispatchDir.MDD_Up);
				list[i].BehaviorData.EnableGroundPick = true;
				if(list[i].IsLocalPlayer)
					LSSingleton<CameraManager>.Instance.SetTargetPos(LSDataHelper.LSVector2U3DVector(list[i].Transform.Pos));
				game.Main_EntityWorld.CollisionManager.SetCollideeEnable(list[i], true);
			}
			LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
		}
	}
}
