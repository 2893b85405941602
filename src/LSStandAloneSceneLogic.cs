/*
 * Runs open-world scene play. Active subscribes to five game-delegate events and builds the
 * scene's helpers: portal and scenario synchronizers, part transition, cursor, monster, jump-point
 * and NPC spawners, words, drops, the scene state machine, an optional AI behavior tree, guides
 * and an animator. Most of these are plugged into the message pipe, and UpdateLockstep ticks them
 * in a fixed order until a scene load request sets stopLogic. The helpers are chained by
 * callbacks: cleared monsters make the transition check the next part, and a finished part makes
 * the spawner refresh. A portal or scenario door switch stores the door ID, changes scene and
 * pauses player AI. The later player-enter refresh uses that door's entrance to place every
 * player.
 */
using GameData;
using System.Collections.Generic;
using AbstractVisual;

namespace BattleLogic
{
    /// <summary>
    /// 野图玩法逻辑
    /// </summary>
    class LSStandAloneSceneLogic : LSSceneLogic
    { 
        // 当前场景ID
        private int curSceneID = 0;

        /// <summary>
        /// Scene the players came from; together with GameModel.NEXT_DOORID it picks the door whose
        /// entrance places players in OnRefreshPlayerEnter.
        /// </summary>
        private int lastSceneID = 0;

        // 同步器
        private LSPlayerOnProtalSynchronizer playerOnProtalSync;

        // 场景关卡切换
        private LSScenePartTransition partTransition;

        // 玩家光标
        private LSPlayerCursor playerCursor;

        // 怪物生成
        private LSSceneSpawner monsterSpawner;

        // 场景文字特效
        private LSSceneWords sceneWords;

        //LSDropedItemCtrl
        private LSDropedItemCtrl dropItemCtrl;

        // 跳转点生成的自动战斗
        private LSSceneJumpPointSpawner jpSpawner;

        //场景npc生成
        private LSSceneNpcSpawner npcSpawner;

        // 状态机
        private LSState state;

        // 场景剧情
        private LSScenarioSynchronizer scenarioSync;

        /// <summary>
        /// Activated in Active and deactivated in Deactive, but never plugged into the message pipe
        /// or ticked by UpdateLockstep.
        /// </summary>
        private LSSceneGuideCtrlComp guideCtrlComp;   
        
        // 场景新手引导器
        private LSSceneStateTriggerComp guideStateTriComp;

        /// <summary>
        /// Made through LSClassFactory with the game and the active scene rather than with new.
        /// </summary>
        private LSSceneAnimator sceneAnim;

        public LSStandAloneSceneLogic(LSGame game) : base(game)
		{
		}

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            // Reset first because OnStopSceneLogic sets it on a scene load request; a fresh Active
            // lets updates run again.
            stopLogic = false;
            game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver += OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene += OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive += OnScenarioActive;
            game.GameDelegate.OnRequestLoadScene += OnStopSceneLogic;

            // The one-argument QTE PVE game-over message ends the scene as a win for every player
            // through OnCopyOver.
            RegisterMsg<LSEntity>((int)LSMsgType.LSMSG_QTE_PVE_GAMEOVER, OnCopyOver);

            this.lastSceneID = lastSceneID;
            curSceneID = activeScene.SceneID;

            // 机关同步器
            playerOnProtalSync = new LSPlayerOnProtalSynchronizer(game);
            this.PlugInMsgPipe(playerOnProtalSync);
            playerOnProtalSync.Start(game.BattleSeedData.listPlayerSeeds.Count);
            // OnSomeOneOnProtal locks the entering seat's input, AI and collisions; OnPortalSwitch
            // changes to the door's destination scene.
            playerOnProtalSync.OnSomeOneOnProtal = OnSomeOneOnProtal;
            playerOnProtalSync.OnPortalSwitch = OnPortalSwitch;

            // 剧情同步器
            scenarioSync = new LSScenarioSynchronizer(game);
            this.PlugInMsgPipe(scenarioSync);
            // Reads EntitySelf.SeatIndex directly, so the local player entity must already exist
            // when Active runs.
            scenarioSync.Active(game.BattleSeedData.listPlayerSeeds.Count, game.Main_EntityWorld.EntitySelf.SeatIndex);

            // 场景过场动画
            partTransition = new LSScenePartTransition(game, curSceneID, activeScene, false);
            this.PlugInMsgPipe(partTransition);
            // Together with OnCurPartMonsCleared this closes a loop: monsters cleared, then the
            // transition checks for the next part, then the finished part makes the spawner
            // refresh for the new part and batch.
            partTransition.OnScenePartFinished = OnScenePartFinished;

            // 玩家光标
            playerCursor = new LSPlayerCursor(game);
            this.PlugInMsgPipe(playerCursor);

            // 怪物生成
            monsterSpawner = new LSSceneSpawner(game, curSceneID, activeScene);
            this.PlugInMsgPipe(monsterSpawner);
            monsterSpawner.OnCurPartMonsCleared = OnCurPartMonsCleared;
            // The first spawn uses the part and batch the scene currently holds.
            monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);

            // 场景文字
            sceneWords = new LSSceneWords(game);
            this.PlugInMsgPipe(sceneWords);

            // 场景掉落物
            dropItemCtrl = new LSDropedItemCtrl(game);
            this.PlugInMsgPipe(dropItemCtrl);

            // 场景跳转点
            jpSpawner = new LSSceneJumpPointSpawner(game, activeScene);
            this.PlugInMsgPipe(jpSpawner);
            jpSpawner.Init();
            // Init runs once before the first Refresh.
            jpSpawner.Refresh();

            // 场景npc生成
            npcSpawner = new LSSceneNpcSpawner(game, activeScene);
            this.PlugInMsgPipe(npcSpawner);
            npcSpawner.Refresh();

            // 状态机
            state = new LSStandAloneSceneMainState(game, 1, null);
            this.PlugInMsgPipe(state);
            state.Init();

            // The behavior tree exists only when the game has a current scene record, which
            // supplies the tree name and parameter ID; UpdateLockstep and Deactive both null-check
            // it.
            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                // 树解析
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }

            // 场景引导
            guideCtrlComp = new LSSceneGuideCtrlComp(game);
            guideCtrlComp.Active();

            // 状态触发
            guideStateTriComp = new LSSceneStateTriggerComp(game, curSceneID, this.state);
            // Takes the state machine built above, so it has to be created after state.
            guideStateTriComp.Active();

            // 场景动作
            sceneAnim = LSClassFactory.Instance.CreateClass<LSSceneAnimator>(game, activeScene);
            this.PlugInMsgPipe(sceneAnim);
        }

        /// <summary>
        /// Set by OnStopSceneLogic and cleared in Active; while it is true UpdateLockstep does
        /// nothing.
        /// </summary>
        bool stopLogic = false;
        /// <summary>
        /// Ticks the helpers in a fixed order each lockstep frame. Changing the order changes what
        /// each helper sees within a frame. Any helper that is null is skipped.
        /// </summary>
        public override void UpdateLockstep()
        {
            //停止逻辑
            if (stopLogic) return;

            //机关同步器
            if (playerOnProtalSync != null)
                playerOnProtalSync.UpdateLockstep();
            //怪物生成
            if (monsterSpawner != null)
                monsterSpawner.UpdateLockstep();
            //场景文字
            if (sceneWords != null)
                sceneWords.UpdateLockstep();
            //场景切换
            if (partTransition != null)
                partTransition.UpdateLockstep();
            //玩家光标
            if (playerCursor != null)
                playerCursor.UpdateLockstep();
            //场景跳转点
            if (jpSpawner != null)
                jpSpawner.UpdateLockstep();
            //状态机
            if (state != null)
                state.Update();
            // 场景行为树
            if (AISceneBehavior != null)
                AISceneBehavior.UpdateLockstep();
            // 场景剧情刷新
            if (scenarioSync != null)
                scenarioSync.UpdateLockstep();
            // 官方指引
            if (guideStateTriComp != null)
                guideStateTriComp.UpdateLockstep();
            // Animator tick, placed after the guide trigger and before drops.
            if (sceneAnim != null)
                sceneAnim.UpdateLockstep();
            // 掉落物
            if (dropItemCtrl != null)
                dropItemCtrl.UpdateLockstep();

            return;
        }

        /// <summary>
        /// Removes the same five delegate handlers that Active added. guideCtrlComp is called
        /// without a null check, so Deactive must follow Active.
        /// </summary>
        public override void Deactive()
        {
            game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver -= OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene -= OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive -= OnScenarioActive;
            game.GameDelegate.OnRequestLoadScene -= OnStopSceneLogic;

            guideCtrlComp.Deactive();

            // 状态触发释放
            if (guideStateTriComp != null)
                guideStateTriComp.Deactive();
            // 掉落物
            if (dropItemCtrl != null)
                dropItemCtrl.Destroy();

            // 场景切换器
            if (partTransition != null)
                partTransition.Deactive();
            // 场景玩家光标释放
            if (playerCursor != null)
                playerCursor.Deactive();
            // 场景剧情释放
            if (scenarioSync != null)
                scenarioSync.Deactive();
            // The behavior tree is destroyed only if Active created it.
            if (AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }

        /// <summary>
        /// Any scene load request halts this logic's per-frame updates; the scene ID is not used.
        /// </summary>
        private void OnStopSceneLogic(int sceneID)
        {
            stopLogic = true;
        }

        /// <summary>
        /// While a scenario plays (active true), every entity's AI is paused and ground blocking is
        /// off, players stop driving the camera and auto-fight pauses. Active false reverses each
        /// of these and also stops the scenario sync.
        /// </summary>
        private void OnScenarioActive(bool active)
        {  
            // 暂停所有人的AI
            game.Main_EntityWorld.EntityCollection.SetAllEntityAIPause(active);

            // 所有实体初始化出身不执行地表接触
            List<LSEntity> l = game.Main_EntityWorld.EntityCollection.EntityList;
            for(int i = 0; i < l.Count; ++i)
            {
                l[i].Transform.EnableGroundBlock = !active;
            }

            List<LSEntity> pl = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < pl.Count; ++i)
            {
                if (pl[i].Visual != null)
                {
                    pl[i].Visual.ActiveSetCameraTarget = !active;
                }
                // Players without a visual or an auto-fight component are skipped for those two
                // settings.
                if(pl[i].PlayerAutoFightComp != null)
                {
                    pl[i].PlayerAutoFightComp.Pause = active;
                }
            }

            // Stop is called only when the scenario ends, not when it starts.
            if (!active)
            {
                if (scenarioSync != null)
                {
                    scenarioSync.Stop();
                }
            }
        }

        /// <summary>
        /// Callback from partTransition: spawns for the part and batch just reached.
        /// </summary>
        private void OnScenePartFinished(int partID, int batchID)
        {
            monsterSpawner.Refresh(partID, batchID);
        }

        /// <summary>
        /// Callback from monsterSpawner once the current part's monsters are gone; the transition
        /// decides whether to advance.
        /// </summary>
        private void OnCurPartMonsCleared()
        {
            partTransition.CheckStartToNextPart();
        }

        //机关同步: 某玩家强制切入机关
        private void OnSomeOneOnProtal(int seatIndex)
        {
            //【关闭摇杆】还是发送个指令吧
            if (game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex)
            {
                //关闭我自己的操作输入
                LSGameInput.LSCommand_Joystick.type = (int)LSGameInput.COMMAND_TYPE.CMDTYPE_DIR;
                // Only when the seat is the local player's is a neutral direction command (input
                // 0) sent through the lockstep framework, and then local input is switched off.
                LSGameInput.LSCommand_Joystick.input = 0;
                LSGameInput.LSCommand_Joystick.moveAngle = -1; //*****需要手动将摇杆角度置为-1。lockstep接收到-1时，表示摇杆无输入。
                game.lsFramework.InputCommand(LSGameInput.LSCommand_Joystick, false, true, false);
                game.EnableInputCommand = false;
            }

            //关闭AI
            var player = game.Main_EntityWorld.EntityCollection.Player;
            // Every player in that seat has its AI paused and stops being pushed by collisions
            // until RefreshPlayer enables collisions again.
            for (int i = 0; i < player.Count; i++)
            {
                if (player[i].SeatIndex == seatIndex)
                {
                    player[i].AISystem.Pause = true;
                    game.Main_EntityWorld.CollisionManager.SetCollideeEnable(player[i], false); //机关里的玩家不会被周围的人撞走
                }
            }
        }

        /// <summary>
        /// Portal sync and scenario both reach SwitchScene with the same door ID.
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
        /// 切换到指定门ID
        /// </summary>
        /// <param name="doorID"></param>
        private void SwitchScene(int doorID)
        {
            // 暂停场景分段切换器
            if (partTransition != null)
            {
                // Deactivated so no part advance happens during the switch; OnRefreshPlayerEnter
                // activates it again.
                partTransition.Deactive();
            }

            // Stored before switching so OnRefreshPlayerEnter can find the same door afterwards.
            game.GameModel.NEXT_DOORID = doorID;
            // The door must exist in curSceneID's door data, because doorInfo is used without a
            // check.
            GameData.DoorInfo doorInfo = DataLayer.Instance.doorData.GetDoorInfo(curSceneID, doorID);
            int nDestSceneID = doorInfo.nDestStageId;
            game.SwitchScene(nDestSceneID);

            //主角切场景锁定AI
            var player = game.Main_EntityWorld.EntityCollection.Player;
            // AI is paused for every player, not just the local one.
            for (int i = 0; i < player.Count; i++)
            {
                player[i].AISystem.Pause = true;
            }
        }

        /// <summary>
        /// 刷新角色出生
        /// </summary>
        private void OnRefreshPlayerEnter()
        {
            // Looks up door NEXT_DOORID in lastSceneID, the same key pair SwitchScene used with
            // curSceneID before the change.
            GameData.DoorInfo doorInfo = DataLayer.Instance.doorData.GetDoorInfo(lastSceneID, game.GameModel.NEXT_DOORID);
            RefreshPlayer(new EntranceParam(doorInfo.enter));

            // 如果暂停了场景结构切换器，则恢复
            if (partTransition != null)
            {
                // Undoes the Deactive done in SwitchScene.
                partTransition.Active();
            }

            // 更新玩家光标
            if (playerCursor != null)
            {
                playerCursor.Active();
            }
        }
      
        /// <summary>
        /// Every player is set to IDLE and placed at start position 0 of the entrance, so all
        /// players share one spot. Each is sent the scene-reset message with the entrance and gets
        /// ground picking and collisions back. Only the local player recenters the camera, and
        /// camera smoothing is set once after the loop.
        /// </summary>
        private void RefreshPlayer(EntranceParam entrance)
        {
            List<LSEntity> player = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < player.Count; i++)
            {
                player[i].Behavior.StateMain.GotoSubState((int)L_BEHAVIOR_MAIN_STATE.IDLE);
                player[i].Transform.SetPos(entrance.GetStartPos(0), false);
                player[i].ProcessMsg((int)LSMsgType.LSMSG_ResetSceneBegin, entrance);

                //=====上面几部分是设置【各个副本都通用的】场景开始配置(目前就一个)。
                player[i].BehaviorData.EnableGroundPick = true;
                if(player[i].IsLocalPlayer)
                    CameraManager.Instance.SetTargetPos(GameData.LSDataHelper.LSVector2U3DVector(player[i].Transform.Pos));
                game.Main_EntityWorld.CollisionManager.SetCollideeEnable(player[i], true); //恢复被撞
            }
            CameraManager.Instance.SetCameraSmoothStep();
        }

       /// <summary>
       /// The game-over result is ignored; it takes the same path as the copy-over message.
       /// </summary>
       private void OnGameOver(LSGame.GameOverResult result)
       {
            // > 游戏可以执行到此处还剩余一帧逻辑受否执行，该逻辑受游戏是否停止影响
            OnCopyOver(null);
        }

        /// <summary>
        /// Turns off ground picking, which RefreshPlayer turns on, and sends each player the win
        /// behavior message. deadBoss is never read, so OnGameOver passes null.
        /// </summary>
        public void OnCopyOver(LSEntity deadBoss)
        {
            // 玩家执行战斗结束逻辑
            List<LSEntity> player = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < player.Count; i++)
            {
                player[i].BehaviorData.EnableGroundPick = false;
                player[i].ProcessMsg((int)LSMsgType.LSMSG_BEHAVIOR_WIN);
            }

        }
    }
}
