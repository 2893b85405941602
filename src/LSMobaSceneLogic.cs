/*
 * Runs the Moba 3v3 battle scene. Active sets scene flags and then builds the sub-parts in order:
 * revive logic, main scene state, optional AI scene behaviour, monster spawner, scene effect
 * spawner, guide components and game-event manager. Most of these are plugged into the message
 * pipe, and Active also subscribes to player-enter and game-over. UpdateLockstep ticks them in a
 * fixed order each frame, and Deactive unhooks the delegates and shuts the parts down. Spawned
 * entities get camp-dependent visuals and flags, entering players are set up for pvp, and game
 * over stops revives.
 */
using System;
using System.Collections.Generic;
using AbstractVisual;

namespace BattleLogic
{
    /// <summary>
    /// Moba 3v3 场景逻辑
    /// </summary>
    internal class LSMobaSceneLogic : LSSceneLogic
    {
        int curSceneID = 0; //地图ID
        /// <summary>
        /// Stored by Active; nothing shown here reads it.
        /// </summary>
        int lastSceneID = 0;
        /// <summary>
        /// Created in Active and updated every frame without a null check, so UpdateLockstep must
        /// not run before Active.
        /// </summary>
        LSState state;

        /// <summary>
        /// 动态加载怪物实体
        /// </summary>
        LSSceneSpawner monsterSpawner;
        /// <summary>
        /// 动态加载场景特效
        /// </summary>
        LSSceneEffectSpawner sceneEffectSpawner;
        /// <summary>
        /// 场景引导逻辑组件
        /// </summary>
        AbstractVisual.LSSceneGuideCtrlComp guideCtrlComp;
        /// <summary>
        /// 场景状态触发组件
        /// </summary>
        AbstractVisual.LSSceneStateTriggerComp guideStateTriComp;
        /// <summary>
        /// Moba 3v3 游戏事件管理
        /// </summary>
        LSMobaGameEventsManager gameEventManager;
        /// <summary>
        /// 玩家复活逻辑
        /// </summary>
        LSMobaPlayerReviveLogic playerReviveLogic;

        public LSMobaSceneLogic(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// 激活战斗场景
        /// </summary>
        /// <param name="activeScene">要加载的场景</param>
        public override void Active(int lastSceneID, LSScene activeScene)
        {
            //注册玩家进入
            game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;

            this.lastSceneID = lastSceneID;
            curSceneID = activeScene.SceneID;
            // Per-scene GameModel switches: buddy swapping and copy-item HUD names are turned off,
            // and the buddy skill volume ratio is taken from the scene config when one is present.
            game.GameModel.ENABLE_SWOPBUDDY = false;
            game.GameModel.IS_COPYITEM_HUDNAME_ACTIVE = false;
            if (activeScene.SceneConfig != null)
                game.GameModel.BUDDY_SKILL_VOLUME_RATIO = activeScene.SceneConfig.buddy_skill_volume_ratio;
            LSSingleton<CameraManager>.Instance.CameraShakeOrSlowEnable = false;
            //玩家复活
            playerReviveLogic = new LSMobaPlayerReviveLogic(game);
            PlugInMsgPipe(playerReviveLogic);
            //比赛流程
            state = new LSMobaSceneMainState(game, (int)eStateType.SceneMainState_Monster, null);
            PlugInMsgPipe(state);
            // State is initialized before guideStateTriComp, which is given this state.
            state.Init();
            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }
            //动态加载实体
            monsterSpawner = new LSSceneSpawner(game, curSceneID, activeScene);
            // The callback is assigned before the first Refresh, so any spawn reported during that
            // call reaches OnEntitySpawnered.
            monsterSpawner.OnEntitySpawnered = OnEntitySpawnered;
            PlugInMsgPipe(monsterSpawner);
            monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);

            sceneEffectSpawner = new LSSceneEffectSpawner(game);
            PlugInMsgPipe(sceneEffectSpawner);
            //监听引导消息
            guideCtrlComp = new LSSceneGuideCtrlComp(game);
            guideCtrlComp.Active();

            //状态触发引导
            guideStateTriComp = new LSSceneStateTriggerComp(game, curSceneID, state);
            guideStateTriComp.Active();
            //Moba 3v3 游戏事件管理
            gameEventManager = new LSMobaGameEventsManager(game);
            PlugInMsgPipe(gameEventManager);
            gameEventManager.Active(activeScene.GetGameEvents());

            //游戏结束事件
            game.GameDelegate.OnGameOver += OnGameOver;
        }

        /// <summary>
        /// 实体加载时额外处理
        /// </summary>
        void OnEntitySpawnered(LSEntity e)
        {
            // Needs a local EntitySelf; its camp decides for every spawned entity whether ally or
            // enemy assets apply, so the same entity can look different on each side's client.
            int selfCamp = game.Main_EntityWorld.EntitySelf.Camp;
            GameData.PlaceEntityInfo lsPlaceEntityInfo = game.CurScene.GetPlaceEntityInfo((int)e.BuddyID);
            // Entities with no placement info skip all visual setup but still get the monster and
            // pit handling below.
            if (lsPlaceEntityInfo != null)
            {
                //血条贴图
                string objSpr = e.Camp == selfCamp ? lsPlaceEntityInfo.allyBloodSpr : lsPlaceEntityInfo.enemyBloodSpr;
                if (e.HudComp != null) e.HudComp.SetUse(false, true, false, objSpr, true, false, false);
                //更换主贴图
                string mainModelTexture = e.Camp == selfCamp ? lsPlaceEntityInfo.allyMainTexture : lsPlaceEntityInfo.enemyMainTexture;
                if (!string.IsNullOrEmpty(mainModelTexture))
                {
                    // The main texture goes on every part except the listed names, and each listed
                    // name is then given its own texture.
                    List<GameData.ObjectMainTexture> lstExcepts = e.Camp == selfCamp ? lsPlaceEntityInfo.lstAllyExceptTextures : lsPlaceEntityInfo.lstEnemyExceptTextures;
                    List<string> excepts = null;
                    if (lstExcepts != null)
                    {
                        excepts = new List<string>();
                        for (int i = 0; i < lstExcepts.Count; i++)
                        {
                            excepts.Add(lstExcepts[i].name);
                        }
                    }
                    if (e.Avatar != null) e.Avatar.ChangeAllMainTextureExcept(mainModelTexture, excepts);

                    if (lstExcepts != null)
                    {
                        for (int i = 0; i < lstExcepts.Count; i++)
                        {
                            if (e.Avatar != null) e.Avatar.ChangeMainTexture(lstExcepts[i].name, lstExcepts[i].texture);
                        }
                    }
                }

                //UI图标和图集
                if (!string.IsNullOrEmpty(lsPlaceEntityInfo.allyIcon) && !string.IsNullOrEmpty(lsPlaceEntityInfo.enemyIcon))
                    e.Attribute.Icon = e.Camp == selfCamp ? lsPlaceEntityInfo.allyIcon : lsPlaceEntityInfo.enemyIcon;
                if (!string.IsNullOrEmpty(lsPlaceEntityInfo.allyEnemyAltas))
                {
                    e.Attribute.IconAtlas = lsPlaceEntityInfo.allyEnemyAltas;
                }

                //黄字预警
                if (lsPlaceEntityInfo.lstLocalEffectWarningItems != null)
                {
                    LSEffectWarning comp = e.AddComponent<LSEffectWarning>();
                    comp.AddLocalEffectWarning(lsPlaceEntityInfo.lstLocalEffectWarningItems);
                    comp.AddSkillEffectWarning(e.Camp == selfCamp ? lsPlaceEntityInfo.lstAllySkillEffectWarningItems : lsPlaceEntityInfo.lstEnemySkillEffectWarningItems);
                    comp.AttachToWorld();
                }

                //子怪物实体组件
                if (!string.IsNullOrEmpty(lsPlaceEntityInfo.child_monter_entitys))
                {
                    LSChild_MonterComp comp = e.AddComponent<LSChild_MonterComp>();
                    comp.Parse(lsPlaceEntityInfo.child_monter_entitys);
                    comp.AttachToWorld();
                }
            }

            // Monsters are forced steady, flash on death, have no steady or blood fade-out effects
            // and get a fixed very large MaxHp.
            if (e.IsMonster)
            {
                e.SteadyComp.ForceSetSteady(true);
                e.BehaviorData.EnableDeadFlashing = true;
                e.BehaviorData.EnableSteadyEff = false;
                e.HudComp.EnableBloodFadeOutEff = false;
                e.Attribute.SetAttr(GameData.AttrID.AttrID_MaxHp, 999999999);
            }
            // Pits show no damage visuals, are immune to skill damage, and keep a target in sight,
            // choosing targets by camp within sight.
            if (e.IsPit)
            {
                e.Visual.EnableDamageVisual = false;
                e.BehaviorData.EnableDeadFlashing = true;
                e.BehaviorData.ImmuneSkillDamage = true;
                e.AISystem.LockTargetInSight = true;
                e.AISystem.SetTargetingMethod(GameData.LSTargetingMethodType.eTargetingMethod_SightCamp);
            }
        }

        /// <summary>
        /// 战斗场景主循环
        /// </summary>
        public override void UpdateLockstep()
        {
            //帧逻辑
            if (guideStateTriComp != null) guideStateTriComp.UpdateLockstep();
            // The call order runs guide state trigger, main state, AI, spawners, game events and
            // then guide control.
            state.Update();
            if (AISceneBehavior != null) AISceneBehavior.UpdateLockstep();
            if (monsterSpawner != null) monsterSpawner.UpdateLockstep();
            if (sceneEffectSpawner != null) sceneEffectSpawner.UpdateLockstep();
            //Moba 3v3 游戏事件管理器
            if (gameEventManager != null)
                gameEventManager.UpdateLockstep();
            //帧逻辑
            if (guideCtrlComp != null) guideCtrlComp.UpdateLockstep();
        }

        /// <summary>
        /// 非激活战斗场景
        /// </summary>
        public override void Deactive()
        {
            // Assumes Active has run: these fields are used without null checks.
            monsterSpawner.OnEntitySpawnered = null;
            guideCtrlComp.Deactive();
            guideStateTriComp.Deactive();
            gameEventManager.Deactive();
            //注销玩家进入
            game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            game.GameDelegate.OnGameOver -= OnGameOver;

            if (AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }

        /// <summary>
        /// 添加出生
        /// </summary>
        void OnRefreshPlayerEnter()
        {
            RefreshPlayer();
        }

        /// <summary>
        /// Runs for all current players on every player-enter refresh. Players seen before get
        /// another LSMobaUpgradeAttr added each time.
        /// </summary>
        void RefreshPlayer()
        {
            List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; i++)
            {
                LSEntity e = players[i];
                if (e == null)
                    continue;
                // The -1 argument is passed to ActiveEntityEnter unchanged.
                game.delegateStatic.ActiveEntityEnter(e, -1); //出生附加的功能
                // AI is switched off and the director set to "pvp"; death flashing, enabled for
                // monsters and pits, is disabled for players.
                e.AISystem.SetEnableAI(false);
                e.AISystem.ResetSkillMaxHitCounts();
                e.AISystem.prime_immediateAction = true;
                e.Director.SetBehavior("pvp");
                e.Audio.SetActionVolumeRatio(game.GameModel.BUDDY_SKILL_VOLUME_RATIO);
                e.BehaviorData.EnableDeadFlashing = false;

                // Removing before adding keeps one OnBuddyRevive handler per player however many
                // times players are refreshed.
                e.PlayerReviveComp.OnEntityRevive -= playerReviveLogic.OnBuddyRevive;
                e.PlayerReviveComp.OnEntityRevive += playerReviveLogic.OnBuddyRevive;

                //增加脚本升级组件
                LSMobaUpgradeAttr comp = e.AddComponent<LSMobaUpgradeAttr>();
                comp.AttachToWorld();

                //头顶名字
                game.delegateStatic.SetPlayerNamePosInfo(e, GameData.eNamePosInfoType.eNamePos_CopyItem);
            }
            // Applied once after all players are set up, not per player.
            LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
        }

        /// <summary>
        /// 游戏结束事件
        /// </summary>
        void OnGameOver(LSGame.GameOverResult result)
        {
            // With StopRevive set, OnPlayerEntityDead starts no further revive countdowns.
            if (playerReviveLogic != null)
                playerReviveLogic.StopRevive = true;
        }
    }

}
