/*
 * Runs the per-scene PvM logic. Active subscribes to game delegate events, registers handlers for
 * the copy-over and stop-GOGO messages, then builds the scene's subsystems, plugs most of them
 * into the message pipe and wires their callbacks; UpdateLockstep ticks them every frame until a
 * load-scene request sets stopLogic. Monster clearing drives part progress: the spawner reports a
 * cleared part, the part transition is asked whether to move on, and its part-finished callback
 * refreshes the spawner. Portal or scenario door switches record the door id in GameModel, and on
 * player entry that door's entrance places every player.
 */
using System;
using UnityEngine;
using GameData;
using Global;
using libLockstep;
using Vector2 = GameData.Vector2;

namespace BattleLogic
{
    class LSPVMSceneLogic : LSSceneLogic
    {
        /// <summary>
        /// curSceneID is the scene being run and keys the door lookup in SwitchScene; lastSceneID
        /// is the id Active received and keys the entrance lookup in OnRefreshPlayerEnter.
        /// </summary>
        private int curSceneID;
        private int lastSceneID;

        private LSPlayerOnProtalSynchronizer playerOnProtalSync;
        private LSScenePartTransition partTransition;
        private LSPlayerCursor playerCursor;
        private LSSceneSpawner monsterSpawner;
        private LSSceneWords sceneWords;
        private LSDropedItemCtrl dropItemCtrl;
        private LSSceneJumpPointSpawner jpSpawner;
        private AbstractVisual.LSSceneGogo sceneGogo;
        private LSSceneNpcSpawner npcSpawner;
        private LSState state;
        private LSScenarioSynchronizer scenarioSync;
        private AbstractVisual.LSSceneGuideCtrlComp guideCtrlComp;
        private AbstractVisual.LSSceneStateTriggerComp guideStateTriComp;
        private AbstractVisual.LSSceneAnimator sceneAnim;

        /// <summary>
        /// Set by OnStopSceneLogic when a scene load is requested and cleared only by Active; while
        /// true, UpdateLockstep ticks nothing.
        /// </summary>
        private bool stopLogic = false;

        public LSPVMSceneLogic(LSGame game) : base(game)
        {

        }

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            stopLogic = false;
            game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver += OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene += OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive += OnScenarioActive;
            game.GameDelegate.OnRequestLoadScene += OnStopSceneLogic;
			
            // Trigger_CopyOver is routed to OnCopyOver with two entity arguments, and
            // Trigger_StopShowGOGO to StopSceneGOGO.
            RegisterMsg<LSEntity, LSEntity>((int)BattleLogic.LSGameState.LSGameEngineTrigger.Trigger_CopyOver, OnCopyOver);
            RegisterMsg((int)BattleLogic.LSGameState.LSGameEngineTrigger.Trigger_StopShowGOGO, StopSceneGOGO);

            this.lastSceneID = lastSceneID;
            this.curSceneID = activeScene.SceneID;

            playerOnProtalSync = new LSPlayerOnProtalSynchronizer(game);
            PlugInMsgPipe(playerOnProtalSync);
            playerOnProtalSync.Start(game.BattleSeedData.listPlayerSeeds.Count);
            playerOnProtalSync.OnSomeOneOnProtal = OnSomeOneOnProtal;
            playerOnProtalSync.OnPortalSwitch = OnPortalSwitch;

            scenarioSync = new LSScenarioSynchronizer(game);
            PlugInMsgPipe(scenarioSync);
            // Dereferences EntitySelf for the local seat index, so Active requires the local
            // player entity to exist.
            scenarioSync.Active(game.BattleSeedData.listPlayerSeeds.Count, game.Main_EntityWorld.EntitySelf.SeatIndex);

            partTransition = new LSScenePartTransition(game, curSceneID, activeScene, false);
            PlugInMsgPipe(partTransition);
            partTransition.OnScenePartFinished = OnScenePartFinished;
            partTransition.OnSceneGotoNextPart = OnSceneGotoNextPart;

            playerCursor = new LSPlayerCursor(game);
            PlugInMsgPipe(playerCursor);

            monsterSpawner = new LSSceneSpawner(game, curSceneID, activeScene);
            PlugInMsgPipe(monsterSpawner);
            monsterSpawner.OnCurPartMonsCleared = OnCurPartMonsCleared;
            // Spawning starts from the part and batch the active scene currently holds; later
            // refreshes come from OnScenePartFinished.
            monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);

            sceneWords = new LSSceneWords(game);
            PlugInMsgPipe(sceneWords);

            dropItemCtrl = new LSDropedItemCtrl(game);
            PlugInMsgPipe(dropItemCtrl);

            jpSpawner = new LSSceneJumpPointSpawner(game, activeScene);
            PlugInMsgPipe(jpSpawner);
            jpSpawner.Init();
            jpSpawner.Refresh();

            sceneGogo = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSSceneGogo>(game);
            sceneGogo.Active();
            PlugInMsgPipe(sceneGogo);

            npcSpawner = new LSSceneNpcSpawner(game, activeScene);
            PlugInMsgPipe(npcSpawner);
            npcSpawner.Refresh();
            
            // The main state is plugged in before Init; its Init selects the PvM ready sub-state
            // as the first scene state.
            state = new LSPVMSceneMainState(game, (int)LSSceneStateType.SST_PVM, null);
            PlugInMsgPipe(state);
            state.Init();

            // AISceneBehavior is created only when the game has a current scene, from its behavior
            // tree name and parameter id; otherwise the field keeps whatever the base class holds,
            // and the null checks in UpdateLockstep and Deactive cover that case.
            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }
            
            guideCtrlComp = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSSceneGuideCtrlComp>(game);
            guideCtrlComp.Active();
            // The state-trigger component receives the scene id and the main state built above, so
            // it has to be created after state.
            guideStateTriComp = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSSceneStateTriggerComp>(game, curSceneID, state);
            guideStateTriComp.Active();
            
            sceneAnim = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSSceneAnimator>(game, activeScene);
            PlugInMsgPipe(sceneAnim);
        }

        public override void UpdateLockstep()
        {
            if (stopLogic)
                return;

            if (playerOnProtalSync != null)
                playerOnProtalSync.UpdateLockstep();

            if (monsterSpawner != null)
                monsterSpawner.UpdateLockstep();

            if (sceneWords != null)
                sceneWords.UpdateLockstep();

            if (partTransition != null)
                partTransition.UpdateLockstep();

            if (playerCursor != null)
                playerCursor.UpdateLockstep();

            if (jpSpawner != null)
                jpSpawner.UpdateLockstep();

            if (sceneGogo != null)
                sceneGogo.UpdateLockstep();

            // The state machine is advanced through Update, unlike the other subsystems.
            if (state != null)
                state.Update();

            if (AISceneBehavior != null)
                AISceneBehavior.UpdateLockstep();

            if (scenarioSync != null)
                scenarioSync.UpdateLockstep();
            
            if (guideStateTriComp != null)
                guideStateTriComp.UpdateLockstep();
            
             if (sceneAnim != null)
                sceneAnim.UpdateLockstep();
                
            if (dropItemCtrl != null)
                dropItemCtrl.UpdateLockstep();
            
            if (guideCtrlComp != null)
                guideCtrlComp.UpdateLockstep();
        }

        public override void Deactive()
        {
            // Removes exactly the five handlers Active added, so a later Active on the same object
            // does not add them twice and fire each handler twice.
            game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver -= OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene -= OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive -= OnScenarioActive;
            game.GameDelegate.OnRequestLoadScene -= OnStopSceneLogic;
            
            if (guideCtrlComp != null)
                guideCtrlComp.Deactive();
            if (guideStateTriComp != null)
                guideStateTriComp.Deactive();
            
            if (dropItemCtrl != null)
                dropItemCtrl.Destroy();
            
            if (partTransition != null)
            {
                partTransition.Deactive();
            }
            
            if (playerCursor != null)
                playerCursor.Deactive();
            sceneGogo.Deactive();
            if (scenarioSync != null)
                scenarioSync.Deactive();
            if (AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }

        /// <summary>
        /// The requested scene id is not used; any load request stops this logic.
        /// </summary>
        private void OnStopSceneLogic(int sceneID)
        {
            stopLogic = true;
        }

        /// <summary>
        /// While a scenario plays, ground blocking is off for every entity, players stop driving
        /// the camera and auto-fight is paused; when it ends all three are restored and the
        /// scenario synchronizer is stopped.
        /// </summary>
        private void OnScenarioActive(bool active)
        {
            var list = game.Main_EntityWorld.EntityCollection.EntityList;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Transform.EnableGroundBlock = !active;
            }

            list = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Visual != null)
                {
                    list[i].Visual.ActiveSetCameraTarget = !active;
                }

                if (list[i].PlayerAutoFightComp != null)
                {
                    list[i].PlayerAutoFightComp.Pause = active;
                }
            }

            if (!active)
            {
                //剧情结束 命令状态队列礼义长度重置
                if (scenarioSync != null)
                {
                    scenarioSync.Stop();
                }
            }
        }



        #region delegate

        /// <summary>
        /// Called by the part transition when a part finishes; the spawner is refreshed with the
        /// part and batch ids it passes, and the wave banner is hidden.
        /// </summary>
        private void OnScenePartFinished(int partID, int batchID)
        {
            monsterSpawner.Refresh(partID, batchID);
            sceneGogo.Hide();
        }

        private void OnSceneGotoNextPart(bool m_bRightCut)
        {
        }

        /// <summary>
        /// Spawner callback for when the current part's monsters are gone; the part transition
        /// decides whether the next part can start.
        /// </summary>
        private void OnCurPartMonsCleared()
        {
            partTransition.CheckStartToNextPart();
        }

        /// <summary>
        /// Runs for any seat entering the portal. For the local player it overwrites the shared
        /// static LSCommand_Joystick with a Move command of zero input and angle -1 and sends it;
        /// the player at that seat then has its AI paused and its collidee disabled, which
        /// RefreshPlayer turns back on.
        /// </summary>
        private void OnSomeOneOnProtal(int seatIndex)
        {
            //本地玩家进传送门，停止任务相关的摇杆输入
            if (game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex)
            {
                LSGameInput.LSCommand_Joystick.type = (int)LSGameInput.IType.Move;
                LSGameInput.LSCommand_Joystick.input = 0;
                LSGameInput.LSCommand_Joystick.moveAngle = -1;
                game.lsFramework.InputCommand(LSGameInput.LSCommand_Joystick);
            }

            var players = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; i++)
            {
                //所有玩家进传送门，停止AI，防止朝传送门外走
                if (players[i].SeatIndex == seatIndex)
                {
                    players[i].AISystem.Pause = true;
                    game.Main_EntityWorld.CollisionManager.SetCollideeEnable(players[i], false);
                }
            }
        }

        /// <summary>
        /// Portal switches and scenario-driven switches share the same SwitchScene path.
        /// </summary>
        private void OnPortalSwitch(int doorID)
        {
            SwitchScene(doorID);
        }

        private void OnSceneSwitchScene(int doorID)
        {
            SwitchScene(doorID);
        }

        /// <summary>
        /// The part transition and wave banner are deactivated before leaving, and
        /// OnRefreshPlayerEnter reactivates both. The door id is stored in GameModel because
        /// OnRefreshPlayerEnter reads it back; the destination stage comes from the door table
        /// keyed by this scene and door, and all players' AI is paused after the switch call.
        /// </summary>
        private void SwitchScene(int doorID)
        {
            if (partTransition != null)
            {
                partTransition.Deactive();
            }
            if (sceneGogo != null)
            {
                sceneGogo.Deactive();
            }

            this.game.GameModel.NEXT_DOORID = doorID;
            DoorInfo dInfo = DataLayer.Instance.doorData.GetDoorInfo(curSceneID, doorID);
            int stageId = dInfo.nDestStageId;

            game.SwitchScene(stageId, false);
            var players = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; i++)
            {
                players[i].AISystem.Pause = true;
            }
        }

        /// <summary>
        /// Looks up the door with lastSceneID and the door id SwitchScene stored, places players at
        /// its entrance, then reactivates the components SwitchScene deactivated, plus the player
        /// cursor.
        /// </summary>
        private void OnRefreshPlayerEnter()
        {
            DoorInfo dInfo = DataLayer.Instance.doorData.GetDoorInfo(lastSceneID, this.game.GameModel.NEXT_DOORID);
            RefreshPlayer(new EntranceParam(dInfo.enter));
            if (sceneGogo != null)
            {
                sceneGogo.Active();
            }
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
        /// Every player is reset to idle and placed at entrance start position 0, so all heroes
        /// start on one point, and the scene-change message carries the entrance to each. Ground
        /// pick and collision, turned off by OnCopyOver and OnSomeOneOnProtal, are turned back on,
        /// and the camera jumps to the local player before smoothing is set.
        /// </summary>
        private void RefreshPlayer(EntranceParam entrance)
        {
            var players = game.Main_EntityWorld.EntityCollection.Player;

            for (int i = 0; i < players.Count; i++)
            {
                players[i].Behavior.StateMain.GotoSubState((int)LSEntityStateType.SST_IDLE);

                players[i].Transform.SetPos(entrance.GetStartPos(0), false);
                players[i].ProcessMsg((int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange, entrance);

                players[i].BehaviorData.EnableGroundPick = true;

                //强制摄像机重跟
                if (players[i].IsLocalPlayer)
                    LSSingleton<CameraManager>.Instance.SetTargetPos(LSDataHelper.LSVector2U3DVector( players[i].Transform.Pos) );

                game.Main_EntityWorld.CollisionManager.SetCollideeEnable(players[i], true);
            }
            //摄像机平滑设置
            LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
        }
        #endregion

        /// <summary>
        /// A game-over is handled the same way as a copy-over message, with no boss or argument.
        /// </summary>
        private void OnGameOver(LSGame.GameOverResult result)
        {
            OnCopyOver(null, null);
        }

        /// <summary>
        /// 玩家进入传送门阶段
        /// </summary>
        public void OnCopyOver(LSEntity deadBoss, object arg = null)
        {
            // 停玩家与传送门的碰撞
            var players = game.Main_EntityWorld.EntityCollection.Player;
            // Ground pick is switched off and drop-item searching stops for every player; every
            // jump point then receives Trigger_CopyOver.
            for (int i = 0; i < players.Count; i++)
            {
                players[i].BehaviorData.EnableGroundPick = false;
                players[i].ProcessMsg((int)LSGameState.LSGameEngineTrigger.Trigger_StopSearchDropItem);
            }
            var jumps = game.Main_EntityWorld.EntityCollection.JumpPoints;
            for (int i = 0; i < jumps.Count; i++)
            {
                jumps[i].ProcessMsg((int)BattleLogic.LSGameState.LSGameEngineTrigger.Trigger_CopyOver);
            }

            // 隐藏波次符文
            if (sceneGogo != null) sceneGogo.Deactive();
        }


        /// <summary>
        /// Handler for Trigger_StopShowGOGO, registered in Active.
        /// </summary>
        public void StopSceneGOGO()
        {
            if (sceneGogo != null) sceneGogo.Deactive();
        }
    }
}
