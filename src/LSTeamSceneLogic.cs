/*
 * Runs one team copy scene. Active hooks game-delegate callbacks, builds the scene's helper
 * components and the ready/play state machine, and plugs each into the message pipe.
 * UpdateLockstep then steps them every logic frame, and Deactive unhooks and tears them down.
 * Changes to entities are not made in these callbacks. They are queued as LogicCommand objects for
 * the next frame through MSG_LSENTITYWORLD_ADD_LOGIC_CMD, while UI, input and helper activation
 * happen at once. Flow runs from monster clear to part advance, portal entry, scene switch and
 * player entrance, and finally to copy end.
 */
using System;
using System.Collections.Generic;
using libLockstep;
using UnityEngine;
using GameData;
using Tableload;
using AbstractVisual;

namespace BattleLogic
{
    /// <summary>
    /// 组队副本场景逻辑
    /// </summary>
    internal class LSTeamSceneLogic : LSSceneLogic
    {
        /// <summary>
        /// Scene this logic was activated for. SwitchScene looks up the chosen door under this ID.
        /// </summary>
        int curSceneID;                                     //当前场景ID
        /// <summary>
        /// Scene passed to Active as the previous one. OnRefreshPlayerEnter reads the entrance door
        /// under it together with GameModel.NEXT_DOORID.
        /// </summary>
        int lastSceneID;                                    // 上个场景ID

        LSPlayerOnProtalSynchronizer    playerOnProtalSync;  //玩家传送同步
        LSScenePartTransition           partTransition;      //场景段推进流程
        LSPlayerCursor                  playerCursor;        //玩家光标
        LSSceneSpawner                  monsterSpawner;      //场景怪物生成
        LSDropedItemCtrl                dropItemCtrl;        //掉落物品填充
        LSSceneJumpPointSpawner         jpSpawner;           //场景传送门水晶生成
        LSSceneGogo                     sceneGogo;           //场景gogo
        /// <summary>
        /// Ready/play machine built in Active. UpdateLockstep calls its Update every frame after
        /// the helpers have run.
        /// </summary>
        LSState                         state;               //状态
        LSSceneNpcSpawner               npcSpawner;          //NPC生成
        LSScenarioSynchronizer          scenarioSync;        //剧情


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="game">游戏世界</param>
        public LSTeamSceneLogic(LSGame game)
            : base(game)
        {

        }
        /// <summary>
        /// 当前场景激活
        /// </summary>
        /// <param name="lastSceneID">上一个场景ID</param>
        /// <param name="activeScene">当前场景实体</param>
        public override void Active(int lastSceneID, LSScene activeScene)
        {
            // Assigned with = rather than +=, so this replaces any handler already set.
            // LSTeamScene_Ready invokes it when its hero-enter step runs.
            game.GameDelegate.OnRefreshPlayerEnter = OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver += OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene += OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive += OnScenarioActive;
            // Copy end reaches OnCopyOver both through this message and through the game-over
            // callback above.
            RegisterMsg<LSEntity, LSEntity>(LSConstValue.MSG_LS_COPY_SCENE_END, OnCopyOver);

            this.lastSceneID = lastSceneID;
            this.curSceneID = activeScene.SceneID;
            //玩家传送同步
            this.playerOnProtalSync = new LSPlayerOnProtalSynchronizer(game);
            PlugInMsgPipe(this.playerOnProtalSync);
            this.playerOnProtalSync.Start(game.BattleSeedData.listPlayerSeeds.Count);
            this.playerOnProtalSync.OnSomeOneOnProtal = OnSomeOneOnProtal;
            this.playerOnProtalSync.OnPortalSwitch =    OnPortalSwitch;
            //场景段推进
            this.partTransition = new LSScenePartTransition(game, this.curSceneID, activeScene,true);
            PlugInMsgPipe(this.partTransition);
            this.partTransition.OnScenePartFinished = OnScenePartFinished;
            this.partTransition.OnSceneGotoNextPart = OnSceneGotoNextPart;
            //玩家光标
            this.playerCursor = new LSPlayerCursor(game);
            PlugInMsgPipe(this.playerCursor);
            //怪物生成
            this.monsterSpawner = new LSSceneSpawner(game, this.curSceneID, activeScene);
            PlugInMsgPipe(this.monsterSpawner);
            this.monsterSpawner.OnCurPartMonsCleared = OnCurPartMonsCleared;
            // Spawns for the part and batch the scene currently reports. Later parts are spawned
            // through OnScenePartFinished.
            this.monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);
            //NPC生成
            this.npcSpawner = new LSSceneNpcSpawner(game, activeScene);
            PlugInMsgPipe(this.npcSpawner);
            this.npcSpawner.Refresh();
            //掉落物品
            dropItemCtrl = new LSDropedItemCtrl(game);
            PlugInMsgPipe(dropItemCtrl);
            //传送水晶
            jpSpawner = new LSSceneJumpPointSpawner(game, activeScene);
            PlugInMsgPipe(jpSpawner);
            jpSpawner.Init();
            jpSpawner.Refresh();
            //gogo
            sceneGogo = LSClassFactory.Instance.CreateClass<LSSceneGogo>(this.game);
            sceneGogo.Active();
            PlugInMsgPipe(sceneGogo);

            // State ID 1 with no parent. LSTeamSceneMainState chooses the ready sub-state as its
            // start during init.
            state = new LSTeamSceneMainState(this.game, 1, null);
            PlugInMsgPipe(this.state);
            state.Init();

            // Scene AI is built only when a current scene exists. UpdateLockstep and Deactive both
            // check it for null.
            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(this.game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }

            scenarioSync = new LSScenarioSynchronizer(this.game);
            PlugInMsgPipe(this.scenarioSync);
            // Started with the player count and the local player's seat index.
            scenarioSync.Active(game.BattleSeedData.listPlayerSeeds.Count, this.game.Main_EntityWorld.EntitySelf.SeatIndex);
        }

        /// <summary>
        /// 逻辑帧回滚重演
        /// </summary>
        public override void UpdateLockstep()
        {
            // Steps the helpers in a fixed order on each logic frame. Keep that order, since
            // lockstep clients must run the same steps in the same sequence.
            this.playerOnProtalSync.UpdateLockstep();
            this.monsterSpawner.UpdateLockstep();
            this.partTransition.UpdateLockstep();
            if (this.playerCursor != null) this.playerCursor.UpdateLockstep();
            this.jpSpawner.UpdateLockstep();

            this.state.Update();

            if (this.scenarioSync != null) this.scenarioSync.UpdateLockstep();

            if (AISceneBehavior != null)
                AISceneBehavior.UpdateLockstep();
        }


        public override void Deactive()
        {
            // Unhooks the callbacks set in Active so that this logic no longer receives delegate
            // events once the scene is left.
            game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver -= OnGameOver;
            game.GameDelegate.OnScenarioSwitchScene -= OnSceneSwitchScene;
            game.GameDelegate.OnScenarioActive -= OnScenarioActive;

            dropItemCtrl.Destroy();
            if (partTransition != null) partTransition.Deactive();
            if (playerCursor != null) playerCursor.Deactive();
            if ( sceneGogo != null) sceneGogo.Deactive();
            if ( scenarioSync != null) scenarioSync.Deactive();
            if (AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }


        /// <summary>
        /// 场景段推进
        /// </summary>
        /// <param name="partID">下一段ID</param>
        void OnScenePartFinished(int partID, int batchID)
        {
            // Spawns the monsters of the part and batch handed over by partTransition, and hides
            // sceneGogo until the next entrance reactivates it.
            this.monsterSpawner.Refresh(partID, batchID);
            this.sceneGogo.Hide();
        }

        /// <summary>
        /// 场景段推进切镜头
        /// </summary>
        void OnSceneGotoNextPart(bool m_bRightCut)
        {
        }

        /// <summary>
        /// 当前场景段怪物清光回调
        /// </summary>
        void OnCurPartMonsCleared()
        {
            // Leaves the decision to advance to partTransition, whose part-finished callback set
            // in Active refreshes the monster spawner.
            this.partTransition.CheckStartToNextPart();
        }

        /// <summary>
        /// Callback from playerOnProtalSync with the seat index of the player who entered a portal.
        /// For the local player it feeds a joystick command marked as a simulated click, then
        /// disables input. For any player it queues the hide step and shows the countdown UI.
        /// </summary>
        void OnSomeOneOnProtal(Int32 seatIndex)
        {
            if (game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex) //自己传送
            {
                LSGameInput.LSCommand_Joystick.type = 1; // 模拟点击
                LSGameInput.LSCommand_Joystick.input = 0;
                LSGameInput.LSCommand_Joystick.moveAngle = -1;
                // The command is submitted while input is still enabled. The next line then turns
                // input off.
                game.lsFramework.InputCommand(LSGameInput.LSCommand_Joystick);
                game.EnableInputCommand = false;
            }         
                        
            var cmd = new LogicCommand();
            cmd.args = new object[] { seatIndex };
            // Queued for the next frame, so the change runs inside the entity world's frame
            // processing and not from this callback.
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_OnSomeOneOnProtal_StopAI;
            game.ProcessGameMsg(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);

            //显示传送倒计时UI 参数true
            if ((game.GameDelegate as LSDelegate_Team).OnShowOnProtalSwitchCountdownUI != null)
            {
                (game.GameDelegate as LSDelegate_Team).OnShowOnProtalSwitchCountdownUI(true);
            }
            // 隐藏突战UI
            if (game.Main_EntityWorld.EntitySelf != null && game.Main_EntityWorld.EntitySelf.SeatIndex == seatIndex && (game.GameDelegate as LSDelegate_Team).OnHideTeamFightUI != null)
            {
                (game.GameDelegate as LSDelegate_Team).OnHideTeamFightUI();
            }
        }

        /// <summary>
        /// 某玩家开始传送，暂停ai，隐藏英雄
        /// </summary>
        public void OnLogicCommand_OnSomeOneOnProtal_StopAI(LSEntityWorld entityWorld, object[] args = null)
        {
            // args[0] holds the seat index boxed by OnSomeOneOnProtal. With null args, no player
            // is changed.
            if (args == null) return;
            int seatIndex = (int)args[0];

            var playerList = entityWorld.EntityCollection.Player; //玩家列表
            for (int i = 0; i < playerList.Count; i++)
            {
                // Each player with a matching seat has AI paused, rendering hidden and collision
                // turned off. OnRefreshPlayerEnter turns collision back on for live players after
                // the switch.
                if (playerList[i].SeatIndex == seatIndex)
                {
                    playerList[i].AISystem.Pause = true;     // 暂停ai
                    playerList[i].SetRender(false);          // 隐藏英雄
                    entityWorld.CollisionManager.SetCollideeEnable(playerList[i], false); // 关闭碰撞，否则碰撞计算会有问题
                }
            }
        }

        void OnPortalSwitch(int doorID)
        {
            // Called by playerOnProtalSync with the chosen door. The countdown UI shown at portal
            // entry is hidden once the switch has been requested.
            SwitchScene(doorID);
            //显示传送倒计时UI 参数false
            if ((game.GameDelegate as LSDelegate_Team).OnShowOnProtalSwitchCountdownUI != null)
            {
                (game.GameDelegate as LSDelegate_Team).OnShowOnProtalSwitchCountdownUI(false);
            }
        }

        /// <summary>
        /// 场景切换
        /// </summary>
        void OnSceneSwitchScene(int doorID)
        {
            // Scenario-driven switches take the same path but leave the countdown UI alone.
            SwitchScene(doorID);
        }
        void SwitchScene(int doorID)
        {
            // Stops the part transition and sceneGogo before the scene changes.
            // OnRefreshPlayerEnter reactivates both.
            if (partTransition != null)
            {
                this.partTransition.Deactive();
            }

            if (sceneGogo != null)
            {
                this.sceneGogo.Deactive();
            }

            // Stored so the next entrance can place players at this door's entry.
            // OnRefreshPlayerEnter reads it back.
            game.GameModel.NEXT_DOORID = doorID;
            // The door is looked up under the current scene and door ID, and its nDestStageId is
            // the scene to load.
            DoorInfo doorInfo = DataLayer.Instance.doorData.GetDoorInfo(curSceneID, doorID);
            int destSceneID = doorInfo.nDestStageId;
            game.SwitchScene(destSceneID);

            game.lsFramework.GameInput.OnUIKeySkill(25);
            var cmd = new LogicCommand();
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_SwitchScene_StopAI;
            game.ProcessGameMsg(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);
        }
        /// <summary>
        /// 传送暂停ai
        /// </summary>
        public void OnLogicCommand_SwitchScene_StopAI(LSEntityWorld entityWorld, object[] args = null)
        {
            // Resets and then pauses AI for every player, not only the one who used the portal.
            var playerList = entityWorld.EntityCollection.Player;//玩家列表
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].AISystem.ReInit();
                playerList[i].AISystem.Pause = true;     // 暂停ai
            }
        }


        /// <summary>
        /// 角色登场回调
        /// </summary>
        void OnRefreshPlayerEnter()
        {
            // Entrance data comes from the door used to leave the previous scene: lastSceneID plus
            // the NEXT_DOORID that SwitchScene stored.
            DoorInfo doorInfo = DataLayer.Instance.doorData.GetDoorInfo(lastSceneID, game.GameModel.NEXT_DOORID);
            EntranceParam entranceParam = new EntranceParam(doorInfo.enter);
            var cmd = new LogicCommand();
            cmd.args = new object[] { entranceParam };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            // Runs next frame in the entity world. Each live player is put in the wait state,
            // moved to its seat's start position and sent the born-start message with the entrance
            // data. Ground pick and collision are also turned back on for them. Dead players are
            // skipped.
            cmd.onCallback = (entityWorld, args) =>
            {
                if (args == null)
                    return;
                EntranceParam entParam = args[0] as EntranceParam;

                List<LSEntity> playerlist = entityWorld.EntityCollection.Player;
                for (int i = 0; i < playerlist.Count; i++)
                {
                    if (playerlist[i].Attribute.IsAlive==true)
                    {
                        playerlist[i].Behavior.StateMain.GotoSubState(LSEntityStateType.EST_PVM_WAIT);
                        playerlist[i].Transform.SetPos(entParam.GetStartPos(playerlist[i].SeatIndex));
                        if (playerlist[i].IsLocalPlayer)
                            LSSingleton<CameraManager>.Instance.SetTargetPos(LSDataHelper.LSVector2U3DVector(playerlist[i].Transform.Pos));
                        playerlist[i].ProcessMsg(LSConstValue.MSG_LSENTITY_BORN_START, entParam);
                        playerlist[i].BehaviorData.EnableGroundPick = true;

                        // Undoes the collision switch-off made when the player entered the portal.
                        entityWorld.CollisionManager.SetCollideeEnable(playerlist[i], true);
                    }
                }

                // 设置Position的信息 要放在出生点后面
                List<LSEntity> allPlayerEntity = entityWorld.PlayerTeamManager.GetAllEntitys();
                // Skipped when the team manager returns null or an empty list.
                if (allPlayerEntity != null && allPlayerEntity.Count > 0)
                {
                    for (Int32 index = 0; index < allPlayerEntity.Count; ++index)
                    {
                        game.delegateStatic.SetPlayerNamePosInfo(allPlayerEntity[index], eNamePosInfoType.EPosInfoType_InGame);
                        game.delegateStatic.SetPlayerNameScaleInfo(allPlayerEntity[index], eNamePosInfoType.EPosInfoType_InGame);
                    }
                 }
                LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
            };
            game.ProcessGameMsg(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);

            // sceneGogo and the part transition, stopped by SwitchScene, are reactivated with the
            // player cursor. This happens at once, while the entrance itself waits for the next
            // frame.
            if (sceneGogo != null)
            {
                this.sceneGogo.Active();
            }

            if (partTransition != null)
            {
                this.partTransition.Active();
            }


            if (playerCursor != null)
            {
                this.playerCursor.Active();
            }

        }

        /// <summary>
        /// 游戏结束回调
        /// </summary>
        /// <param name="result">胜 负 平</param>
        private void OnGameOver(LSGame.GameOverResult result)
        {
            //解决逻辑完成但表现未知问题
            OnCopyOver(null, null);
        }

        /// <summary>
        /// Reached from the copy-scene-end message and from OnGameOver with null arguments; both
        /// arguments are ignored. The entity changes are queued for the next frame, while sceneGogo
        /// is deactivated at once.
        /// </summary>
        public void OnCopyOver(LSEntity deadBoss, object args = null)
        {
            var cmd = new LogicCommand();
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_OnCopyOver;
            game.ProcessGameMsg(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);
            if (sceneGogo != null)
                sceneGogo.Deactive();
        }



        public void OnLogicCommand_OnCopyOver(LSEntityWorld entityWorld, object[] args = null)
        {
            var playerList = entityWorld.EntityCollection.Player;//玩家列表
            for (int i = 0; i < playerList.Count; i++)
            {
                // Reverses the ground pick that the entrance command enabled. Then it sends the
                // scene-end message to each jump point.
                playerList[i].BehaviorData.EnableGroundPick = false;
            }
            var list = entityWorld.EntityCollection.JumpPoints;
            for (int i = 0; i < list.Count; i++)
            {

                list[i].ProcessMsg(LSConstValue.MSG_LS_COPY_SCENE_END); //场景结束，死亡销毁水晶
            }
        }


        /// <summary>
        /// While a scenario is active, the queued command turns off ground blocking for every
        /// entity, stops player visuals from setting the camera target and pauses auto-fight. False
        /// reverses all three. When the scenario ends, scenarioSync is stopped at once, outside the
        /// queued command.
        /// </summary>
        private void OnScenarioActive(bool active)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { active };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = (entityWorld, args) =>
            {
                if (args == null)
                    return;

                // The flag is read from args rather than captured, so each queued command carries
                // its own value.
                Boolean active1 = (Boolean)args[0];

                var enList = entityWorld.EntityCollection.EntityList;
                for (int i = 0; i < enList.Count; i++)
                {
                    enList[i].Transform.EnableGroundBlock = !active1;
                }
                var playerList = entityWorld.EntityCollection.Player;
                for (int i = 0; i < playerList.Count; i++)
                {
                    if (playerList[i].Visual != null)
                    {
                        playerList[i].Visual.ActiveSetCameraTarget = !active1;
                    }
                    if (playerList[i].PlayerAutoFightComp != null)
                    {
                        playerList[i].PlayerAutoFightComp.Pause = active1;
                    }
                }
            };
            game.ProcessGameMsg(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);

            if (!active)
            {
                if (this.scenarioSync != null)
                {
                    scenarioSync.Stop();
                }
            }
        }
    }

}
