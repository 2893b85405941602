/*
 * Decides when a PvM copy is won or lost. It listens to game messages for deaths, revives, hits,
 * buff layers, item pick-ups and time-out, updates its counters and per-stage kill lists, and
 * tests the extra win and lose conditions read from the copy table. The constructor builds the
 * stage lists, parses those conditions, seeds the list of living player buddies and registers the
 * handlers; ActiveScene must then pick the current stage before kills are counted. Every result
 * goes through GoToScore, which waits while a scenario is active and otherwise ends the copy once,
 * guarded by the hasFinished flag it shares with OnTimeOver. Deaths are also reported to the
 * battle server, and its reply becomes item-spawn and item-pick commands for the lockstep
 * framework.
 */
using System;
using GameData;
using System.Collections.Generic;
using AbstractVisual;
using protocol;
using ProtoBuf;
using net;
using Tableload;

namespace BattleLogic
{
    public class LSPvmCopyOverCondition : LSCopyOverCondition
    {
        private int copyID;
        /// <summary>
        /// Set by ActiveScene and used as the stage id in kill requests, in the wait-next door
        /// lookup and in the stage-table lookup for small bosses.
        /// </summary>
        private int sceneID;

        /// <summary>
        /// Null until ActiveScene finds the stage in dictScene; while it is null, OnMonsterKilled
        /// ignores every kill.
        /// </summary>
        private Scene curScene;

        //场景数据，key 为sceneID
        private Dictionary<int, Scene> dictScene = new Dictionary<int, Scene>();
        /// <summary>
        /// Read from the data layer singleton on each access, not cached.
        /// </summary>
        private PvmData pvmData { get => GameData.DataLayer.Instance.pvmData; }

        /// <summary>
        /// Set only by OnTimeOver and GoToScore, so the copy result is applied at most once;
        /// nothing shown sets it back to false after construction.
        /// </summary>
        private bool hasFinished = false;

        public LSPvmCopyOverCondition(LSGame game, int copyID, int level = 1) : base(game)
        {
            this.copyID = copyID;
            hasFinished = false;
            // Created before any handler is registered, because every death handler writes drop
            // positions into it.
            m_vecDropPosDic = new Dictionary<long, LSVector>();
            // Stages and conditions are built before the living-buddy list and the handlers, so no
            // message can reach a handler before its data exists.
            CreateAllScene(copyID, level);
            CreateAllExtraCondition(copyID, level);
            CreateAllKillPlayerBuddyID();
            RegisterMsg<LSEntity, LSEntity>((int)DgMsgID.DGMSG_EntityBeDeath, OnPlayerEntityDead);
            RegisterMsg<LSEntity>((int)DgMsgID.DGMSG_EntityRevive, OnPlayerRevive);
            RegisterMsg<LSEntity, LSEntity, DeadType>((int)DgMsgID.DGMSG_EntityVoidCallBackDead, OnMonsterKilled);
            RegisterMsg<LSEntity, LSEntity>((int)DgMsgID.DGMSG_EntityPitKilledObject, OnPitKilled);
            RegisterMsg<LSEntity>((int)DgMsgID.DGMSG_EntityBrokenKilledObject, OnBrokenKilled);
            RegisterMsg<LSEntity, int>((int)DgMsgID.DGMSG_SelfBuffLayerChange, OnBuffLayerAdd);
            RegisterMsg<LSEntity, LSEntity>((int)DgMsgID.DGMSG_BeingAttacked, OnEntityBeAttack);
            // The same message id is registered once per OnPickCopyItem overload, so a pick-up
            // with or without the player id ends in the same single-argument counter.
            RegisterMsg<BattleCopyItem>(MsgType.CopyPickItemCommit, OnPickCopyItem);
            RegisterMsg<BattleCopyItem, long>(MsgType.CopyPickItemCommit, OnPickCopyItem);
            RegisterMsg((int)DgMsgID.DGMSG_CopyPveTimeOver, OnTimeOver);
            // Leaving entities trigger the same boss-HP clear and AI stop that the extra-time loss
            // uses.
            RegisterMsg((int)DgMsgID.DGMSG_EntityLeave, CheckTimeOverState);
        }

        /// <summary>
        /// An id that is not in dictScene (for example a stage missing from the stage table) sets
        /// curScene to null through TryGetValue, so that stage counts no kills.
        /// </summary>
        public override void ActiveScene(int sceneID)
        {
            this.sceneID = sceneID;
            dictScene.TryGetValue(sceneID, out curScene);
        }

        /// <summary>
        /// After this, both condition lists are null and the type sets are empty, so CheckCondition
        /// returns at its gate and OnMonsterKilled stops at its empty-dictionary check.
        /// </summary>
        void ClearAllCondition()
        {
            beHitNum = 0;
            dictScene.Clear();
            lstAllKillPlayerBuddyID.Clear();
            lstDeadMonsters.Clear();
            lstCopyExtraWinCond = null;
            lstCopyExtraLoseCond = null;
            dictGetItem.Clear();
            dictDeadMonster.Clear();
            allWinConditionType.Clear();
            allLoseConditionType.Clear();
        }

        /// <summary>
        /// There are three outcomes by copy type. Extra sets a loss without calling GameOver, stops
        /// AI, puts the local entity into SemiDead and broadcasts the extra-time game over.
        /// Standard ends in a win, and every other type ends in a loss.
        /// </summary>
        public virtual void OnTimeOver()
        {
            if (hasFinished)
                return;
            hasFinished = true;
            // Input is switched off before the outcome is chosen, whichever branch runs.
            game.EnableInputCommand = false;

            if (GetCurCopyExtraType() == eCopyExtraType.CopyExtraTypeExtra)
            {
                game.SetGameResult(LSGame.GameOverResult.lose);
                CheckTimeOverState();
                game.Main_EntityWorld.EntitySelf.Behavior.StateMain.GotoSubState(EntityStateMainSub.SemiDead);
                Broadcast(DgMsgID.DGMSG_GameOverExtraTime);
            }
            else if (GetCurCopyExtraType() == eCopyExtraType.CopyExtraTypeStandard)
            {
                game.GameOver(LSGame.GameOverResult.win);
            }
            else
            {
                game.GameOver(LSGame.GameOverResult.lose);
            }
        }

        //清楚非主角BOSS血量，以免清除死人后产生对主角不利影响
        void CheckTimeOverState()
        {
            game.ProcessGameMsg(null, MsgType.CopyClearBossHp);
            game.Main_EntityWorld.EntityCollection.SetAllEntityAIEnbale(false);
            Broadcast(DgMsgID.DGMSG_GameStoyRop);
        }

        //监测所有过程性胜利失败条件的开关
        void CheckCondition(List<CopyExtraConditonType> types)
        {
            // The loop is a gate. It breaks at the first given type found in either the win or the
            // lose set, and returns at the last index if none was found. For example, {BeHitNum}
            // with win set {KillMonsterNum} and lose set {AllPlayerDead} returns with nothing
            // checked. An empty list skips the loop and goes straight on to evaluation.
            for (int i = 0; i < types.Count; i++)
            {
                if ((allWinConditionType != null && allWinConditionType.Contains(types[i])) ||
                    (allLoseConditionType != null && allLoseConditionType.Contains(types[i])))
                    break;
                if (i == (types.Count - 1))
                    return;
            }
            Broadcast(DgMsgID.DGMSG_CopyConditionEnabled);

            if (lstCopyExtraWinCond != null)
            {
                // Groups are walked from last to first, and the first finished group ends the
                // check. Win groups are tested before lose groups, so if both are finished on the
                // same event, a win is reported.
                for (int i = lstCopyExtraWinCond.Count - 1; i >= 0; i--)
                {
                    // Each group is tested against this object, which holds the counters the
                    // handlers update.
                    if (lstCopyExtraWinCond[i].isFinished(this))
                    {
                        GoToScore(true);
                        return;
                    }

                }
            }

            if (lstCopyExtraLoseCond != null)
            {
                for (int i = lstCopyExtraLoseCond.Count - 1; i >= 0; i--)
                {
                    if (lstCopyExtraLoseCond[i].isFinished(this))
                    {
                        GoToScore(false);
                        return;
                    }

                }
            }
        }

        eCopyExtraType GetCurCopyExtraType()
        {
            // The copy type comes from the battle seed's group and copy ids, not from the copyID
            // field.
            return GameData.DataLayer.Instance.pvmData.GetCopyExtraType(game.BattleSeedData.groupID, game.BattleSeedData.copyID);
        }

        //玩家行为的监测回调
        //玩家原地复活
        public virtual void OnPlayerRevive(LSEntity reviveEntity)
        {
            long buddyID = reviveEntity.BuddyID;
            // The Contains check keeps a buddy from being listed twice after repeated revives.
            if (!lstAllKillPlayerBuddyID.Contains(buddyID))
            {
                lstAllKillPlayerBuddyID.Add(buddyID);
            }
            SetDoEventReturnFlag(false);
        }

        public virtual void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            long buddyID = deadEntity.BuddyID;
            if (lstAllKillPlayerBuddyID.Contains(buddyID))
            {
                lstAllKillPlayerBuddyID.Remove(buddyID);
            }
            // AllPlayerDead is always in one of the type sets once construction has finished, so
            // this check passes the gate until ClearAllCondition empties those sets.
            CheckCondition(new List<CopyExtraConditonType> { CopyExtraConditonType.AllPlayerDead });
            SetDoEventReturnFlag(false);
        }

        //怪物死亡
        public void OnMonsterKilled(LSEntity eMonster, LSEntity attacker, DeadType type = DeadType.ENormal)
        {
            // The scene's doors count the death too (LSSceneJumpPointSpawner).
            SetDoEventReturnFlag(false);
            // Both early returns happen after SetDoEventReturnFlag, so the flag is set even for
            // kills that are ignored here.
            if (dictScene.Count == 0) return;
            if (curScene == null) return;
            //匹配战boss扣血
            if (eMonster.Attribute.IsBigBoss)
            {
                eMonster.EntityWorld.MatchFightRecord.CurBigBossNum--;
            }
            if (eMonster.Attribute.IsLittltBoss)
            {
                eMonster.EntityWorld.MatchFightRecord.CurLittleBossNum--;
            }

            // BuddyID is cast to int and matched against the nNetID values collected by
            // Scene.AddKillMons.
            if (curScene.lstAliveKillMonsters.Contains((int)eMonster.BuddyID))
            {
                lstDeadMonsters.Add(eMonster.BuddyID);
                if (dictDeadMonster.ContainsKey(eMonster.TemplateID))
                {
                    dictDeadMonster[eMonster.TemplateID] += 1;
                }
                else
                {
                    dictDeadMonster[eMonster.TemplateID] = 1;
                }
                // Conditions are evaluated before the monster is removed from the stage's alive
                // list on the next line.
                CheckCondition(new List<CopyExtraConditonType>
                {
                    CopyExtraConditonType.killAllTargetMonsters,
                    CopyExtraConditonType.KillMonsterNum,
                    CopyExtraConditonType.KillTargetMonsterNum
                });
                curScene.lstAliveKillMonsters.Remove((int)eMonster.BuddyID);
                //检查所有必须杀死的怪是否已经杀死，如果杀死了这一部已经完成任务
                if (eMonster.Attribute.IsBoss)
                {
                    // For example, with two big bosses CurBigBossNum starts at 2. The first death
                    // lowers it to 1 above, so the check fails and the break message is sent; the
                    // second death lowers it to 0 and the copy is won.
                    bool btotal = CheckBossAllDead(eMonster);
                    if (btotal)
                    {
                        GoToScore(true, eMonster, attacker);
                    }
                    else
                    {
                        // A boss is down while the copy goes on: the copy shows its break.
                        game.ProcessGameMsg<LSEntity>(null, FFMsgDefine.MSG_ID_BOSSENEMYBREAK, eMonster);
                    }
                }
                else
                {
                    // Only non-boss kills reach this test: a key stage is won when its last
                    // must-kill monster dies. Boss kills in a key stage are judged only by
                    // CheckBossAllDead.
                    if (curScene.isKey && curScene.lstAliveKillMonsters.Count == 0)
                    {
                        GoToScore(true);
                    }
                }
                // A stage before the key stage that is cleared and has a door for the next round
                // waits for it: the copy goes to its wait-next state and that door opens.
                if (!curScene.isKey && curScene.lstAliveKillMonsters.Count == 0 && DataLayer.Instance.doorData.HasWaitNextDoor(sceneID))
                {
                    game.ProcessGameMsg(null, FFMsgDefine.MSG_ID_PVM_ENEMY_NEXTROUND);
                }
            }
            else
            //怪物死亡之外的敌方阵营（水晶、木桩）死亡
            if (eMonster.Camp == (int)CampType.CampEnemy || eMonster.Camp == (int)CampType.CampEnemy2)
            {
                // Enemy-camp entities that are not on the stage's must-kill list are recorded here
                // instead and checked against TargetEntityDead.
                lstDeadEntity.Add(eMonster.BuddyID);
                CheckCondition(new List<CopyExtraConditonType> { CopyExtraConditonType.TargetEntityDead });
            }

            // The death position is stored under the entity's PID. OnResKillEntity uses it as the
            // last fallback for where drops appear.
            AddVecDropPosDic(eMonster.PID, eMonster.Transform.Pos);
            if (RpcNet.Instance.IsConnect(ServerType.BattleServer))
                ReqKillEntity(eMonster.TemplateID, (int)eMonster.BuddyID, eMonster.Attribute.BeHitData, type == DeadType.ESelfDestroy);
        }

        private void GoToScore(bool isWin, LSEntity lsa = null, LSEntity lsb = null)
        {
            // Logging comes before the guard, so repeated calls are logged even after the result
            // has been applied.
            LSLog.Log(LSLogTag.Game, "GoToScore isWin" + isWin);
            if (hasFinished)
                return;
            // While a scenario is active, this method is handed to the scenario manager with its
            // arguments and returns without setting hasFinished, so the copy stays open.
            if (game.scenarioManager.IsScenarioActive())
            {
                Action<bool, LSEntity, LSEntity> action = GoToScore;
                game.scenarioManager.SetCopyResultFunc(action, isWin, lsa, lsb);
                return;
            }
            // The flag is set before conditions are cleared, so any message that arrives during
            // the teardown cannot apply a second result.
            hasFinished = true;
            ClearAllCondition();
            ClearAllAi();
            if (isWin)
            {
                TblGroupData groupData = pvmData.GetGroupData(game.GameModel.GrounpID);
                // Group types 19 and 25 end the game with a win directly. Every other type,
                // including a missing group, sends CopyWinBossKilled with the boss and the
                // attacker, which are null for a non-boss win.
                if (groupData != null && groupData.typeId == 19)//钢铁试炼副本
                {
                    game.GameOver(LSGame.GameOverResult.win);
                }
                else if (groupData != null && groupData.typeId == 25)//深渊试炼副本
                {
                    game.GameOver(LSGame.GameOverResult.win);
                }
                else
                {
                    game.ProcessGameMsg<LSEntity, LSEntity>(null, MsgType.CopyWinBossKilled, lsa, lsb);
                }
            }
            else
                game.GameOver(LSGame.GameOverResult.lose);
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Only living players whose AI is on are changed: both auto-fight and AI are turned off.
        /// </summary>
        public void ClearAllAi()
        {
            LSEntityCollection entityCollection = game.Main_EntityWorld.EntityCollection;
            foreach (LSEntity player in entityCollection.Player)
            {
                if (player.Attribute.IsAlive && player.AISystem.GetEnableAI())
                {
                    player.PlayerAutoFightComp.AutoFight = false;
                    player.AISystem.SetEnableAI(false);
                }
            }
        }

        /// <summary>
        /// The tally counts messages per buff id, one per message, not the layer count the buff
        /// reaches; only the local player is counted.
        /// </summary>
        public void OnBuffLayerAdd(LSEntity player, int buffId)
        {
            if (player == player.EntityWorld.EntitySelf)
            {
                if (beHitBuff.ContainsKey(buffId))
                {
                    beHitBuff[buffId] += 1;
                }
                else
                {
                    beHitBuff.Add(buffId, 1);
                }
                CheckCondition(new List<CopyExtraConditonType>
                {
                    CopyExtraConditonType.BuffLayerNum
                });
            }

        }

        /// <summary>
        /// Only hits on the local player raise beHitNum, but the door flag is set for every hit.
        /// </summary>
        public void OnEntityBeAttack(LSEntity player, LSEntity attacker)
        {
            if (player == player.EntityWorld.EntitySelf)
            {
                beHitNum++;
                CheckCondition(new List<CopyExtraConditonType>
                {
                    CopyExtraConditonType.BeHitNum
                });
            }

            // The stage's doors (LSSceneJumpPointSpawner) count the hit too.
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// The pick-up as LSUseItemComp sends it, with the picker's player id: counted as the item alone.
        /// </summary>
        public void OnPickCopyItem(BattleCopyItem itemdata, long playerId)
        {
            // The player id is dropped, so pick-ups are counted per item id whoever picked them.
            OnPickCopyItem(itemdata);
        }

        public void OnPickCopyItem(BattleCopyItem itemdata)
        {
            // Tallies per item id: the first pick-up stores 1 and each later one adds 1.
            if (dictGetItem.ContainsKey(itemdata.m_nItemID))
            {
                dictGetItem[itemdata.m_nItemID]++;
            }
            else
            {
                dictGetItem[itemdata.m_nItemID] = 1;
            }
            CheckCondition(new List<CopyExtraConditonType>
            {
                CopyExtraConditonType.GetItemNum
            });
            // The stage's doors (LSSceneJumpPointSpawner) count the pick-up too.
            SetDoEventReturnFlag(false);
        }

        public void OnPitKilled(LSEntity pit, LSEntity killer)
        {
            // Pit kills follow the same path as monster kills, with DeadType.ENormal.
            OnMonsterKilled(pit, killer);
        }

        /// <summary>
        /// Broken objects only record a drop position and are reported to the server; they change
        /// no condition, counter or stage list.
        /// </summary>
        public void OnBrokenKilled(LSEntity pit)
        {
            AddVecDropPosDic(pit.PID, pit.Transform.Pos);
            if (RpcNet.Instance.IsConnect(ServerType.BattleServer))
                ReqKillEntity(pit.TemplateID, (int)pit.BuddyID, pit.Attribute.BeHitData);
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Builds the server death report from the entity and its last hit data, together with the
        /// current combo count and stage id.
        /// </summary>
        void ReqKillEntity(int templateID, int nPID, BeHitData biHitData, bool isKillSelf = false)
        {
            var request = new C2GEntityDeadRequest();
            request.pid = nPID;
            request.combo = game.Main_EntityWorld.MatchFightRecord.GetCurComboCount();
            request.kill_buddy = (int)biHitData.uiAttackerID;
            request.stage_id = sceneID;
            request.template_id = templateID;
            request.killitem = (int)biHitData.uiExecutorID;
            request.killskill = biHitData.nSkillSort;
            // 1 marks a self-destruct death, as passed in from OnMonsterKilled; every other death
            // sends 0.
            request.death_by_killed = isKillSelf ? 1 : 0;

            // Nothing is sent when the battle stub is missing; otherwise the reply arrives in
            // OnResKillEntity.
            if (RpcNet.stubBS != null)
            {
                ((C2GBattleService)RpcNet.stubBS).CopyEntityDead(
                    RpcNet.Instance.SetCallBack(OnResKillEntity, ServerType.BattleServer),
                    request, null);
            }
        }

        void OnResKillEntity(IExtensible requestStub, IExtensible responseStub, IExtensible errorStub)
        {
            if (errorStub != null)
            {
                var error = (Error) errorStub;
            }
            else if (responseStub != null)
            {
                C2GEntityDeadRequest request = null;
                C2GEntityDeadResponse response = null;
                // If the stubs are not of the expected types, the exception is logged and the
                // reply is dropped.
                try
                {
                    request = (C2GEntityDeadRequest) requestStub;
                    response = (C2GEntityDeadResponse) responseStub;
                }
                catch (Exception e)
                {
                    LSLog.LogException(e);
                    return;
                }

                // Nothing happens unless the server returned at least one drop.
                if (response.drop_items != null && response.drop_items.Count != 0)
                {
                    foreach (DropItem dropItem in response.drop_items)
                    {
                        // Each drop is added to the fight record before any command is queued.
                        game.Main_EntityWorld.MatchFightRecord.AddCopyDropItem(dropItem.template_id, dropItem.count);
                    }
                    // One group id is taken per reply and shared by the spawn command and all its
                    // pick commands, tying them together.
                    byte groupid = GetGrooupID();
                    Command command = new Command();

                    // The spawn command, carrying the drop count, is queued first; one pick
                    // command per item follows it.
                    command.type = (int)CommandType.CopyItemSpawn;
                    if (response.pos != null)
                    {
                        // The server coordinate is scaled before the cast, so its fraction is
                        // kept: x = 2.7 becomes 27000.
                        command.posX = (int)(response.pos.x * 10000);
                        command.posY = (int)(response.pos.y * 10000);
                        command.posZ = (int)(response.pos.z * 10000);
                    }
                    else
                    {
                        // With no server position, the placement config's drop point is used as it
                        // is, without the scaling above, and its effect and sound are played.
                        ObjInfo objentity = DataLayer.Instance.sceneConfigData.GetPlaceEntityObjInfo(game.CurScene.SceneID, (long)request.pid);
                        if (objentity != null && objentity.locationDropParam != null)
                        {
                            command.posX = (int)objentity.locationDropParam.dropPos.x;
                            command.posY = (int)objentity.locationDropParam.dropPos.y;
                            command.posZ = (int)objentity.locationDropParam.dropPos.z;
                            LVector3 unityPos = LSDataHelper.LSVector2U3DVector(objentity.locationDropParam.dropPos);
                            LSEffectVisual.PlaySceneEffect(objentity.locationDropParam.dropEffect, null, objentity.locationDropParam.dropPos, true);
                            LSSingleton<AudioManager>.Instance.PlayAudioByID(objentity.locationDropParam.dropSound);
                        }
                        else if (response.drop_items.Count > 0)
                        {
                            LSVector vector = GetVecDropPosDic(request.pid);
                            command.posX = (int)vector.x;
                            command.posY = (int)vector.y;
                            command.posZ = (int)vector.z;
                        }
                    }
                    // The count is cast to byte, so it wraps above 255.
                    command.totleCount = (byte)response.drop_items.Count;
                    command.group = groupid;
                    game.lsFramework.InputCommand(command);

                    foreach (var dropItem in response.drop_items)
                    {
                        command = new Command();
                        command.type = (byte)CommandType.CopyItemPick;
                        command.pID = dropItem.pid;
                        command.dropItemID = dropItem.template_id;
                        command.count = dropItem.count;
                        command.pos = (byte)dropItem.pos;
                        command.group = groupid;
                        game.lsFramework.InputCommand(command);
                    }
                }
            }
        }

        /// <summary>
        /// Combines the local seat index with a running counter: seat 1 with counter 4 gives 1 × 30
        /// + 4 = 34, and the counter becomes 5. Both byte values wrap at 256.
        /// </summary>
        public byte GetGrooupID()
        {
            byte groupID = (byte)(game.Main_EntityWorld.EntitySelf.SeatIndex * 30 + m_byteGroupID);
            m_byteGroupID++;
            return groupID;
        }

        bool CheckBossAllDead(LSEntity bossMons)
        {
            // The boss kind is read from the PassiveTriggerParam attribute, not from the IsBigBoss
            // and IsLittltBoss flags used for the counters.
            int boss_level = (int)bossMons.Attribute.GetAttr(AttrID.AttrID_PassiveTriggerParam);
            if (boss_level == (int)eMonsterType.boss)//大boss
            {
                if (game.Main_EntityWorld.MatchFightRecord.CurBigBossNum <= 0)
                    return true;
            }
            else if (boss_level == (int)eMonsterType.smallboss)//小boss
            {
                // A small boss ends the copy only when no small bosses remain, the current part is
                // the scene's last one and the stage table flags this stage with m_nIsBiSha above
                // zero. The & on booleans evaluates both sides and gives the same result as &&.
                if (game.Main_EntityWorld.MatchFightRecord.CurLittleBossNum <= 0)
                {
                    Tableload.StrucCTblStage stagetbl = tablemgr.Instance.g_oTblStage.Get(sceneID);
                    bool bisClearKey = stagetbl != null && stagetbl.m_nIsBiSha > 0;
                    if (game.CurScene.IsCurSceneLastPart & bisClearKey)//最后波有关键怪
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Any boss kind other than big or small never ends the copy here.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Seeds the living-buddy list with every hero from every player seed whose HP percent is
        /// above zero; a duplicate guid would be added twice.
        /// </summary>
        void CreateAllKillPlayerBuddyID()
        {
            var battleSeedData = game.BattleSeedData;
            var seeds = battleSeedData.listPlayerSeeds;
            for (int index = 0; index < seeds.Count; ++index)
            {
                for (int i = 0; i < seeds[index].lstHeros.Count; ++i)
                {
                    // 不考虑死人，只有AFK的伙伴才填写0
                    if (seeds[index].lstHeros[i].cur_hp_percent <= 0)
                        continue;
                    lstAllKillPlayerBuddyID.Add(seeds[index].lstHeros[i].buddyGuid);
                }
            }
        }

        /// <summary>
        /// Condition strings have three levels. '|' separates groups, '&amp;' separates the
        /// conditions in a group, and ';' separates the fields of a condition, the first being its
        /// type. For example, "3;5&amp;7;2|9" gives two groups, holding types 3 and 7, then type 9.
        /// </summary>
        void CreateAllExtraCondition(int copyID, int level)
        {
            sCopyInfo copyInfo;
            GameData.DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(copyID, out copyInfo);

            sCopyItemTbl copyTbl = copyInfo.copyTbl;

            // Both type sets are emptied first, so they hold only this copy's types.
            allWinConditionType.Clear();
            allLoseConditionType.Clear();

            string wcid = "";
            string wcStr = copyTbl.extraWinCond;
            if (!string.IsNullOrEmpty(wcStr))
            {
                lstCopyExtraWinCond = new List<CopyTargetCondition>();
                string[] condition = wcStr.Split('|');
                string[] uiCondition = null;
                if (!string.IsNullOrEmpty(copyTbl.extraWinCondDesc))
                {
                    uiCondition = copyTbl.extraWinCondDesc.Split('|');

                }

                for (int index = 0; index < condition.Length; ++index)
                {
                    string[] cond = condition[index].Split('&');
                    string[] uiCond = null;
                    if (uiCondition != null)
                    {
                        // The description string is split with the same indexes, so it needs at
                        // least as many groups and conditions as the condition string; otherwise
                        // an IndexOutOfRangeException is thrown.
                        uiCond = uiCondition[index].Split('&');

                    }

                    CopyTargetCondition ctc = new CopyTargetCondition();
                    for (int i = 0; i < cond.Length; ++i)
                    {
                        string[] tempCond = cond[i].Split(';');
                        // int.Parse throws FormatException if a type field is not a number.
                        int condType = int.Parse(tempCond[0]);
                        allWinConditionType.Add((CopyExtraConditonType)condType);
                        // 有一些条件会被抛弃
                        CopyExtraCond CopyExtraCond = CopyExtraCondFactory.CreateCopyExtraCond(game, condType);
                        CopyExtraCond.ParseCondition(cond[i]);
                        // A "-" description leaves desKey as the factory set it.
                        if (uiCond != null && uiCond[i] != "-")
                            CopyExtraCond.desKey = uiCond[i];
                        ctc.AddCondition(CopyExtraCond);
                    }
                    lstCopyExtraWinCond.Add(ctc);
                }
            }

            string lcStr = copyTbl.extraLoseCond;
            if (!string.IsNullOrEmpty(lcStr))
            {
                lstCopyExtraLoseCond = new List<CopyTargetCondition>();
                string[] condition = lcStr.Split('|');

                string[] uiCondition = null;
                if (!string.IsNullOrEmpty(copyTbl.extraLoseCondDesc))
                {
                    uiCondition = copyTbl.extraLoseCondDesc.Split('|');

                }

                for (int index = 0; index < condition.Length; ++index)
                {
                    string[] cond = condition[index].Split('&');
                    string[] uiCond = null;
                    if (uiCondition != null)
                    {
                        uiCond = uiCondition[index].Split('&');

                    }
                    CopyTargetCondition ctc = new CopyTargetCondition();
                    for (int i = 0; i < cond.Length; ++i)
                    {
                        string[] tempCond = cond[i].Split(';');
                        int condType = int.Parse(tempCond[0]);
                        allLoseConditionType.Add((CopyExtraConditonType)condType);
                        // 有一些条件会被抛弃
                        CopyExtraCond CopyExtraCond = CopyExtraCondFactory.CreateCopyExtraCond(game, condType);
                        CopyExtraCond.ParseCondition(cond[i]);
                        if (uiCond != null && uiCond[i] != "-")
                            CopyExtraCond.desKey = uiCond[i];
                        ctc.AddCondition(CopyExtraCond);
                    }
                    lstCopyExtraLoseCond.Add(ctc);

                }
            }
            // If AllPlayerDead is in neither set, a lose group holding only that condition is
            // appended. Lose groups are walked backwards, so it is tested first among them.
            bool bhasAllPlayerDead = false;
            if (allWinConditionType != null && allWinConditionType.Contains(CopyExtraConditonType.AllPlayerDead))
            {
                bhasAllPlayerDead = true;
            }
            if (!bhasAllPlayerDead && (allLoseConditionType == null || !allLoseConditionType.Contains(CopyExtraConditonType.AllPlayerDead)))
            {
                if (lstCopyExtraLoseCond == null)
                {
                    lstCopyExtraLoseCond = new List<CopyTargetCondition>();
                }
                CopyTargetCondition ctc = new CopyTargetCondition();
                // This added condition is built without ParseCondition, so it uses whatever state
                // the factory gives it.
                CopyExtraCond CopyExtraCond = CopyExtraCondFactory.CreateCopyExtraCond(game, (int)CopyExtraConditonType.AllPlayerDead);
                allLoseConditionType.Add(CopyExtraConditonType.AllPlayerDead);
                ctc.AddCondition(CopyExtraCond);
                lstCopyExtraLoseCond.Add(ctc);
            }
        }

        /// <summary>
        /// Builds one Scene per stage id in the copy's allRoom list, split on ';'. For example,
        /// "101;102" gives two entries keyed 101 and 102. A repeated id would make Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        void CreateAllScene(int copyID, int level)
        {
            SceneDirInfoData sceneDirInfoData = GameData.DataLayer.Instance.sceneDirInfo;
            sCopyInfo copyInfo;
            sceneDirInfoData.GetPvmCopyInfo(copyID, out copyInfo);
            if (copyInfo == null)
            {
                return;
            }

            string[] allRoom = copyInfo.copyTbl.allRoom.Split(';');
            for (int i = 0; i < allRoom.Length; i++)
            {
                // int.Parse throws on an empty or non-numeric entry, such as one left by a
                // trailing ';'.
                int sceneID = int.Parse(allRoom[i]);
                Scene scene = new Scene();
                Tableload.StrucCTblStage stagetbl = tablemgr.Instance.g_oTblStage.Get(sceneID);
                if (stagetbl != null)
                {
                    scene.isKey = stagetbl.m_nIsBiSha > 0;
                    scene.AddKillMons(sceneID);
                    dictScene.Add(sceneID, scene);
                }
                else
                {
                    // A stage missing from the stage table is left out of dictScene, so activating
                    // it later leaves curScene null.
                    LSLog.LogError("Can not find the stage form stage.txt. The stageID is :" + sceneID);
                }
            }
        }

        /// <summary>
        /// The new modifier hides the base method, so a call through the base type reaches the base
        /// version rather than this empty one.
        /// </summary>
        new public virtual void UpdateLockstep()
        {
        }

        /// <summary>
        /// On a miss an error is logged and the value TryGetValue left, default(LSVector), is
        /// returned.
        /// </summary>
        LSVector GetVecDropPosDic(long BuddyID)
        {
            LSVector vecret = new LSVector();
            if (!m_vecDropPosDic.TryGetValue(BuddyID, out vecret))
            {
                LSLog.LogError("not find vector BuddyID " + BuddyID);
            }
            return vecret;

        }
        void AddVecDropPosDic(long pid, LSVector v3)
        {
            // Indexer assignment overwrites an earlier position for the same PID, so the latest
            // death position wins.
            m_vecDropPosDic[pid] = v3;
        }
        GameData.SceneConfigData m_cSceneConfigData = null;
        /// <summary>
        /// The config is fetched from the data layer on first access and cached after that.
        /// </summary>
        public GameData.SceneConfigData sceneConfigData
        {
            get
            {
                if (m_cSceneConfigData == null)
                    m_cSceneConfigData = GameData.DataLayer.Instance.sceneConfigData;
                return m_cSceneConfigData;
            }
        }

        /// <summary>
        /// Holds one stage's must-kill monsters still alive and whether it is the key stage that
        /// wins the copy when cleared.
        /// </summary>
        private class Scene
        {
            /// <summary>
            /// Walks the stage's parts, then their batches, then their entities, and collects the
            /// net id of each entity flagged bNeedKilled; without stage info the list stays empty.
            /// </summary>
            public void AddKillMons(int sceneID)
            {
                GameData.SceneConfigData sceneConfigData = GameData.DataLayer.Instance.sceneConfigData;
                GameData.SceneInfo info = sceneConfigData.GetStageInfo(sceneID);
                if (info == null)
                    return;
                foreach (var itemPart in info.dictPart)
                {
                    foreach (var itemBatch in itemPart.Value.dictStageBatch)
                    {
                        foreach (var entityInfo in itemBatch.Value.dictEntityInfo)
                        {
                            if (entityInfo.Value.bNeedKilled)
                                lstAliveKillMonsters.Add((int)entityInfo.Value.nNetID);
                        }
                    }
                }
            }

            /// <summary>
            /// Entries are removed as monsters die, and an empty list is what a key stage needs to
            /// win and a non-key stage needs to wait for its next round.
            /// </summary>
            public List<int> lstAliveKillMonsters = new List<int>();

            public bool isKey = false;
        }

        /// <summary>
        /// Drop positions keyed by entity PID, written on each routed death and read when a server
        /// reply has no position.
        /// </summary>
        private Dictionary<long, LSVector> m_vecDropPosDic;
        /// <summary>
        /// Running part of the drop group id; it is only raised by GetGrooupID and wraps at 256.
        /// </summary>
        private byte m_byteGroupID = 0;
    }
}
