/*
 * Scene logic for a newbie scene. Active builds the scene's helpers (synchronizers, part
 * transition, spawners, drop items, cursor, guides, animator and the LSNewbieSceneMainState tree),
 * plugs most of them into the message pipe and subscribes to game delegate events. UpdateLockstep
 * then ticks them each frame until a scene load is requested. Callbacks chain the helpers
 * together: clearing a part's monsters starts the next part, a finished part refreshes the
 * spawner, and a portal or scenario switch leaves through a door whose id places the players in
 * the next scene. Deactive removes the subscriptions and shuts the helpers down.
 */
using System;
using System.Collections.Generic;
using GameData;
using AbstractVisual;
using UnityEngine;
using libLockstep;

namespace BattleLogic
{
    class LSNewbieSceneLogic : LSSceneLogic
    {
        /// <summary>
        /// lastSceneID is the scene the players came from; together with NEXT_DOORID it picks the
        /// entrance in OnRefreshPlayerEnter.
        /// </summary>
        private int curSceneID;
        private int lastSceneID;
        private LSPlayerOnProtalSynchronizer playerOnProtalSync;
        private LSScenePartTransition partTransition;
        private LSPlayerCursor playerCursor;
        private LSSceneSpawner monsterSpawner;
        private LSDropedItemCtrl dropItemCtrl;
        private LSSceneJumpPointSpawner jpSpawner;
        private LSSceneNpcSpawner npcSpawner;
        private LSState state;
        private LSScenarioSynchronizer scenarioSync;
        private LSSceneGuideCtrlComp guideCtrlComp;
        private LSSceneStateTriggerComp guideStateTriComp;
        private LSSceneAnimator sceneAnim;
        /// <summary>
        /// This is set once a scene load is requested, and nothing here clears it, so
        /// UpdateLockstep stays idle for the rest of this logic's life.
        /// </summary>
        private bool stopLogic = false;

        public LSNewbieSceneLogic(LSGame game)
            : base(game)
        {
        }

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            // Every subscription here has a matching removal in Deactive. Adding one without the
            // other would leave a handler on the shared game delegate after this scene ends.
            game.GameDelegate.OnRefreshPlayerEnter += this.OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver += this.OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene += this.OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive += this.OnScenarioActive;
            game.GameDelegate.OnRequestLoadScene += this.OnStopSceneLogic;

            this.RegisterMsg<LSEntity>(FrameMsgType.FM_PVM_OVER, this.OnCopyOver);

            this.lastSceneID = lastSceneID;
            this.curSceneID = activeScene.SceneID;
            game.GameModel.ENABLE_AI = false;

            playerOnProtalSync = new LSPlayerOnProtalSynchronizer(game);
            this.PlugInMsgPipe(playerOnProtalSync);
            // Both synchronizers are sized by the number of player seeds in the battle seed data,
            // and the scenario one also receives the local player's seat index.
            playerOnProtalSync.Start(game.BattleSeedData.listPlayerSeeds.Count);
            playerOnProtalSync.OnSomeOneOnProtal = OnSomeOneOnProtal;
            playerOnProtalSync.OnPortalSwitch = OnPortalSwitch;


            scenarioSync = new LSScenarioSynchronizer(game);
            this.PlugInMsgPipe(scenarioSync);
            scenarioSync.Active(game.BattleSeedData.listPlayerSeeds.Count, game.Main_EntityWorld.EntitySelf.SeatIndex);

            partTransition = new LSScenePartTransition(game, curSceneID, activeScene, false);
            this.PlugInMsgPipe(partTransition);
            partTransition.OnScenePartFinished = OnScenePartFinished;


            playerCursor = new LSPlayerCursor(game);
            this.PlugInMsgPipe(playerCursor);


            // The spawner and partTransition form a loop. OnCurPartMonsCleared asks partTransition
            // to start the next part, and OnScenePartFinished refreshes this spawner with the new
            // part and batch.
            monsterSpawner = new LSSceneSpawner(game, curSceneID, activeScene);
            this.PlugInMsgPipe(monsterSpawner);
            monsterSpawner.OnCurPartMonsCleared = OnCurPartMonsCleared;
            monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);

            dropItemCtrl = new LSDropedItemCtrl(game);
            this.PlugInMsgPipe(dropItemCtrl);

            jpSpawner = new LSSceneJumpPointSpawner(game, activeScene);
            this.PlugInMsgPipe(jpSpawner);
            jpSpawner.Init();
            jpSpawner.Refresh();

            npcSpawner = new LSSceneNpcSpawner(game, activeScene);
            this.PlugInMsgPipe(npcSpawner);
            npcSpawner.OnNpcsSpawnFinish = OnNpcsSpawnFinish;
            npcSpawner.Refresh();

            state = new LSNewbieSceneMainState(game, 1, null);
            this.PlugInMsgPipe(state);
            state.Init();

            // Scene AI behaviour is created only when a current scene is set, which is why
            // UpdateLockstep and Deactive reach it through ?.
            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }

            // The two guide components are activated directly and are not plugged into the message
            // pipe, unlike the helpers above.
            guideCtrlComp = new LSSceneGuideCtrlComp(game);
            guideCtrlComp.Active();

            guideStateTriComp = new LSSceneStateTriggerComp(game, curSceneID, state);
            guideStateTriComp.Active();

            sceneAnim = LSClassFactory.Instance.CreateClass<LSSceneAnimator>(game, activeScene);
            this.PlugInMsgPipe(sceneAnim);
        }

        public override void UpdateLockstep()
        {
            // Once a scene load has been requested, no helper is ticked, including the state tree.
            if (stopLogic)
                return;

            playerOnProtalSync.UpdateLockstep();
            monsterSpawner.UpdateLockstep();
            partTransition.UpdateLockstep();
            playerCursor.UpdateLockstep();
            jpSpawner.UpdateLockstep();
            npcSpawner.UpdateLockstep();
            state.Update();
            AISceneBehavior?.UpdateLockstep();
            scenarioSync.UpdateLockstep();
            guideStateTriComp.UpdateLockstep();
            guideCtrlComp.UpdateLockstep();
            sceneAnim?.UpdateLockstep();
            if (dropItemCtrl != null) dropItemCtrl.UpdateLockstep();
        }

        public override void Deactive()
        {
            game.GameDelegate.OnRefreshPlayerEnter -= this.OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver -= this.OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene -= this.OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive -= this.OnScenarioActive;
            game.GameDelegate.OnRequestLoadScene -= this.OnStopSceneLogic;

            guideCtrlComp.Deactive();
            guideStateTriComp.Deactive();
            dropItemCtrl.Destroy();
            partTransition?.Deactive();
            playerCursor?.Deactive();
            scenarioSync?.Deactive();
            AISceneBehavior?.Destroy();
        }
        private void OnStopSceneLogic(int sceneID)
        {
            stopLogic = true;
        }
        /// <summary>
        /// When active is true a scenario is playing: all entity AI is paused, ground blocking is
        /// turned off, and players' visuals stop setting the camera target. False reverses each of
        /// these and also stops the scenario synchronizer.
        /// </summary>
        private void OnScenarioActive(bool active)
        {
            game.Main_EntityWorld.EntityCollection.SetAllEntityAIPause(active);
            var list = game.Main_EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Transform.EnableGroundBlock = !active;
            }

            list = game.Main_EntityWorld.EntityCollection.Player;
            for(int i = 0; i < list.Count; i++)
            {
                if (list[i].Visual != null)
                {
                    list[i].Visual.ActiveSetCameraTarget = !active;
                }
            }
            if (!active)
            {
                if (scenarioSync != null)
                {
                    scenarioSync.Stop();
                }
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

        /// <summary>
        /// Only the local player's input is frozen: a joystick command with input 0 and moveAngle
        /// -1 is pushed, and then input is disabled. Every player in that seat also has its AI
        /// paused and collision turned off, until RefreshPlayer turns collision back on.
        /// </summary>
        private void OnSomeOneOnProtal(int seatIndex)
        {
            if (game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex)
            {
                LSGameInput.LSCommand_Joystick.type = (int)LSInputCommand.IC_JoyStick;
                LSGameInput.LSCommand_Joystick.input = 0;
                LSGameInput.LSCommand_Joystick.moveAngle = -1;
                game.lsFramework.InputCommand(LSGameInput.LSCommand_Joystick, false, true, false);
                game.EnableInputCommand = false;
            }

            var entities = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i].SeatIndex == seatIndex)
                {
                    entities[i].AISystem.Pause = true;
                    game.Main_EntityWorld.CollisionManager.SetCollideeEnable(entities[i], false);
                }
            }
        }

        private void OnPortalSwitch(int doorID)
        {
            SwitchScene(doorID);
        }

        private void OnSceneSwitchScene(int doorID)
        {
            SwitchScene(doorID);
        }

        /// <summary>
        /// Portal and scenario switches share this path. The door id is stored in NEXT_DOORID
        /// before switching, the destination stage comes from the current scene's door data, part
        /// transition is deactivated, and every player's AI is paused.
        /// </summary>
        private void SwitchScene(int doorID)
        {
            if (partTransition != null)
            {
                partTransition.Deactive();
            }
            game.GameModel.NEXT_DOORID = doorID;
            var doorInfo = DataLayer.Instance.doorData.GetDoorInfo(curSceneID, doorID);
            int switchSceneID = doorInfo.nDestStageId;
            game.SwitchScene(switchSceneID);
            var entities = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < entities.Count; i++)
            {
                entities[i].AISystem.Pause = true;
            }
        }

        private void OnNpcsSpawnFinish()
        {
            if(game.GameDelegate.OnAllNpcLoadFinish != null)
            {
                game.GameDelegate.OnAllNpcLoadFinish();
            }
        }

        private void OnRefreshPlayerEnter()
        {
            // The door is looked up with lastSceneID because NEXT_DOORID was stored by SwitchScene
            // while the previous scene was current; that door's enter data supplies the entrance.
            var doorInfo = DataLayer.Instance.doorData.GetDoorInfo(lastSceneID, game.GameModel.NEXT_DOORID);
            RefreshPlayer(new EntranceParam(doorInfo.enter));

            // Part transition and the cursor are activated only after the players have been
            // placed.
            if (partTransition != null)
            {
                partTransition.Active();
            }

            if (playerCursor != null)
            {
                playerCursor.Active();
            }
        }

        /// <summary>
        /// Every player is placed at start position 0 of the entrance and then receives FM_ENTER
        /// with it. Collision is turned back on, undoing OnSomeOneOnProtal, and the camera snaps
        /// only to the local player.
        /// </summary>
        private void RefreshPlayer(EntranceParam entrance)
        {
            game.Main_EntityWorld.EntitySelf.SetRender(true);
            game.Main_EntityWorld.EntitySelf.Enable = true;
            List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; ++i)
            {
                players[i].Transform.SetPos(entrance.GetStartPos(0));
                players[i].ProcessMsg(FrameMsgType.FM_ENTER, entrance);
                players[i].BehaviorData.EnableGroundPick = true;
                if (players[i].IsLocalPlayer)
                    CameraManager.Instance.SetTargetPos(LSDataHelper.LSVector2U3DVector(players[i].Transform.Pos));

                game.Main_EntityWorld.CollisionManager.SetCollideeEnable(players[i], true);

            }
            CameraManager.Instance.SetCameraSmoothStep();
        }

        private void OnGameOver(LSGame.GameOverResult result)
        {
            // Broadcasts FM_PVM_OVER with null entities and then calls OnCopyOver directly, so the
            // players are stopped here as well.
            game.ProcessGameMsg((LSEntityWorld)null, FrameMsgType.FM_PVM_OVER, (LSEntity)null, (LSEntity)null);
            OnCopyOver(null);
        }

        /// <summary>
        /// Turns off ground picking and sends FM_STOP_ALL_AI to every player.
        /// </summary>
        public void OnCopyOver(LSEntity deadBoss)
        {
            List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;

            for (int i = 0; i < players.Count; ++i)
            {
                players[i].BehaviorData.EnableGroundPick = false;
                players[i].ProcessMsg(FrameMsgType.FM_STOP_ALL_AI);
            }
        }
    }
}
