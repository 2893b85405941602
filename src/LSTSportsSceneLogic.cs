/*
 * Scene-level logic for this mode. Active records the previous and current scene IDs, starts a
 * two-phase scene state, and builds an AI scene behaviour when a current scene exists. It also
 * creates a spawner whose spawn callback restyles each new entity by camp. Each lockstep tick
 * updates the state, then the spawner, then the AI behaviour. The ready phase raises a
 * refresh-player-enter event, and the handler queues a next-frame logic command that resets every
 * player for the match. Deactive drops the spawn callback and the event subscription and destroys
 * the AI behaviour.
 */
using AbstractVisual;
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    internal class LSTSportsSceneLogic : LSSceneLogic
    {
        private int curSceneID;
        private int lastSceneID;

        private LSState state;

        private LSSceneSpawner monsterSpawner;

        public LSTSportsSceneLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            // The subscription is made before the scene state is created and initialized below, so
            // the event is already handled if that setup raises it.
            this.game.GameDelegate.OnRefreshPlayerEnter += new Action(this.OnRefreshPlayerEnter);
            this.lastSceneID = lastSceneID;
            this.curSceneID = activeScene.SceneID;
            this.state = new LSTSportsSceneMainState(this.game, 1, null);
            this.PlugInMsgPipe(this.state);
            this.state.Init();
            // AISceneBehavior is only created when a current scene exists, which is why
            // UpdateLockstep and Deactive null-check it.
            if (this.game.CurScene != null)
            {
                this.AISceneBehavior = new LSAISceneBehavior(this.game);
                this.AISceneBehavior.Init(this.game.CurScene.strBehaviorTree, this.game.CurScene.nTBparamId);
            }
            this.monsterSpawner = new LSSceneSpawner(this.game, this.curSceneID, activeScene);
            // The callback is assigned before Refresh, so any entity spawned by the first refresh
            // already goes through OnEntitySpawnered.
            this.monsterSpawner.OnEntitySpawnered = new LSSceneSpawner.Delegate_OnEntitySpawnered(this.OnEntitySpawnered);
            this.PlugInMsgPipe(this.monsterSpawner);
            this.monsterSpawner.Refresh(activeScene.CurPartID, activeScene.CurBatchID);
        }

        /// <summary>
        /// Styles a freshly spawned entity. Each choice between an ally and an enemy variant
        /// compares the entity's camp with the local player's camp (EntitySelf), and an equal camp
        /// picks the ally field. Placement data is looked up by the entity's BuddyID; when there is
        /// none, only the monster and pit adjustments at the end apply.
        /// </summary>
        private void OnEntitySpawnered(LSEntity e)
        {
            int camp = this.game.Main_EntityWorld.EntitySelf.Camp;
            PlaceEntityInfo placeEntityInfo = this.game.CurScene.GetPlaceEntityInfo((int)e.BuddyID);
            if (placeEntityInfo != null)
            {
                // enemyBlood holds whichever blood sprite the camp check picks, ally or enemy.
                string enemyBlood = (camp == (int)e.Camp) ? placeEntityInfo.allyBloodSpr : placeEntityInfo.enemyBloodSpr;
                if (e.HudComp != null) e.HudComp.SetUse(false, true, false, enemyBlood, true, false, false);
                string allyMainTexture = (camp == (int)e.Camp) ? placeEntityInfo.allyMainTexture : placeEntityInfo.enemyMainTexture;
                // The texture swap only runs when the chosen main texture is non-empty.
                if (!string.IsNullOrEmpty(allyMainTexture))
                {
                    // The exception list is applied in two passes: first every main texture except
                    // the listed names is replaced, then each listed name gets its own texture.
                    // Example: exceptions [a→t1, b→t2] give the names [a, b]; all other parts get
                    // the main texture, then a gets t1 and b gets t2.
                    List<ObjectMainTexture> list = (camp == (int)e.Camp) ? placeEntityInfo.lstAllyExceptTextures : placeEntityInfo.lstEnemyExceptTextures;
                    List<string> list2 = null;
                    if (list != null)
                    {
                        list2 = new List<string>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            list2.Add(list[i].name);
                        }
                    }
                    if (e.Avatar != null) e.Avatar.ChangeAllMainTextureExcept(allyMainTexture, list2);
                    if (list != null)
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (e.Avatar != null) e.Avatar.ChangeMainTexture(list[j].name, list[j].texture);
                        }
                    }
                }
                // The icon is changed only when both the ally and the enemy icon are set, so a
                // half-filled pair leaves the icon untouched.
                if (!string.IsNullOrEmpty(placeEntityInfo.allyIcon) && !string.IsNullOrEmpty(placeEntityInfo.enemyIcon))
                {
                    e.Attribute.Icon = (camp == e.Camp) ? placeEntityInfo.allyIcon : placeEntityInfo.enemyIcon;
                }
                if (!string.IsNullOrEmpty(placeEntityInfo.allyEnemyAltas))
                {
                    e.Attribute.IconAtlas = placeEntityInfo.allyEnemyAltas;
                }
                // A warning component is added only when the local warning list exists; the skill
                // warnings it receives are then picked by camp.
                if (placeEntityInfo.lstLocalEffectWarningItems != null)
                {
                    LSEffectWarning lSEffectWarning = e.AddComponent<LSEffectWarning>(null);
                    lSEffectWarning.AddLocalEffectWarning(placeEntityInfo.lstLocalEffectWarningItems);
                    lSEffectWarning.AddSkillEffectWarning((camp == (int)e.Camp) ? placeEntityInfo.lstAllySkillEffectWarningItems : placeEntityInfo.lstEnemySkillEffectWarningItems);
                    lSEffectWarning.AttachToWorld();
                }
                // Child monster data arrives as a string that the added component parses.
                if (!string.IsNullOrEmpty(placeEntityInfo.child_monter_entitys))
                {
                    LSChild_MonterComp lSChild_MonterComp = e.AddComponent<LSChild_MonterComp>(null);
                    lSChild_MonterComp.Parse(placeEntityInfo.child_monter_entitys);
                    lSChild_MonterComp.AttachToWorld();
                }
            }
            // The monster and pit adjustments below run whether or not placement info was found.
            if (e.IsMonster)
            {
                e.SteadyComp.ForceSetSteady(true);
                e.BehaviorData.EnableDeadFlashing = true;
                e.BehaviorData.EnableSteadyEff = false;
                e.HudComp.EnableBloodFadeOutEff = false;
                e.Attribute.SetAttr(AttrID.AID_LIFE, 999999999L);
            }
            if (e.IsPit)
            {
                e.Visual.EnableDamageVisual = false;
                e.BehaviorData.EnableDeadFlashing = true;
                e.BehaviorData.ImmuneSkillDamage = true;
                e.AISystem.LockTargetInSight = true;
                e.AISystem.SetTargetingMethod(LSTargetingMethodType.eEnemyNearestToPit);
            }
        }

        /// <summary>
        /// The order per tick is scene state, spawner, then AI behaviour. state is not
        /// null-checked, so this must not run before Active.
        /// </summary>
        public override void UpdateLockstep()
        {
            this.state.Update();
            if (this.monsterSpawner != null)
            {
                this.monsterSpawner.UpdateLockstep();
            }
            if (this.AISceneBehavior != null)
            {
                this.AISceneBehavior.UpdateLockstep();
            }
        }

        /// <summary>
        /// Clearing the spawn callback stops further styling calls from this logic. The unsubscribe
        /// pairs with the subscription in Active.
        /// </summary>
        public override void Deactive()
        {
            this.monsterSpawner.OnEntitySpawnered = null;
            this.game.GameDelegate.OnRefreshPlayerEnter -= new Action(this.OnRefreshPlayerEnter);
            if (this.AISceneBehavior != null)
            {
                this.AISceneBehavior.Destroy();
            }
        }

        /// <summary>
        /// Defers the player reset into a LogicCommand that executes on the next frame (current
        /// frame + 1) and is sent as message 264, so it runs against the entity world it is handed
        /// rather than immediately. For every non-null player it replays the enter effect, disables
        /// AI, and switches behaviour to "pvp". It colours names red for other camps and white for
        /// the own camp. It also hides and disables each switch brother along with its AI.
        /// </summary>
        private void OnRefreshPlayerEnter()
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = null;
            cmd.ExecuteFrameIndex = this.game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = delegate (LSEntityWorld entityWorld, object[] args)
            {
                List<LSEntity> player = entityWorld.EntityCollection.Player;
                int camp = entityWorld.EntitySelf.Camp;
                for (int i = 0; i < player.Count; i++)
                {
                    LSEntity lSEntity = player[i];
                    if (lSEntity != null)
                    {
                        this.game.delegateStatic.ActiveEntityEnter(lSEntity, -1, false);
                        lSEntity.AISystem.SetEnableAI(false);
                        lSEntity.Director.SetBehavior("pvp");
                        if (camp != lSEntity.Camp)
                        {
                            lSEntity.HudComp.SetNameColor(LColor.red);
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
                    }
                }
                // Every entity from the world's player team manager gets the FriendBoss name
                // position, then camera smoothing is set once.
                List<LSEntity> allEntitys = entityWorld.PlayerTeamManager.GetAllEntitys();
                if (allEntitys != null && allEntitys.Count > 0)
                {
                    for (int j = 0; j < allEntitys.Count; j++)
                    {
                        this.game.delegateStatic.SetPlayerNamePosInfo(allEntitys[j], eNamePosInfoType.FriendBoss);
                    }
                }
                CameraManager.Instance.SetCameraSmoothStep();
            };
            this.game.ProcessGameMsg<LogicCommand>(null, 264, cmd);
        }

        private void RefreshPlayer()
        {
            List<LSEntity> player = this.game.Main_EntityWorld.EntityCollection.Player;
            int camp = this.game.Main_EntityWorld.EntitySelf.Camp;
            for (int i = 0; i < player.Count; i++)
            {
                LSEntity lSEntity = player[i];
                if (lSEntity != null)
                {
                    this.game.delegateStatic.ActiveEntityEnter(lSEntity, -1, false);
                    lSEntity.AISystem.SetEnableAI(false);
                    lSEntity.Director.SetBehavior("pvp");
                    if (camp != lSEntity.Camp)
                    {
                        lSEntity.HudComp.SetNameColor(LColor.red);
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
                }
            }
            List<LSEntity> allEntitys = this.game.Visual_EntityWorld.PlayerTeamManager.GetAllEntitys();
            if (allEntitys != null && allEntitys.Count > 0)
            {
                for (int j = 0; j < allEntitys.Count; j++)
                {
                    this.game.delegateStatic.SetPlayerNamePosInfo(allEntitys[j], eNamePosInfoType.FriendBoss);
                }
            }
            CameraManager.Instance.SetCameraSmoothStep();
        }
    }
}
