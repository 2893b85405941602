/*
 * Tracks what happens in one scene and decides when each of its jump-point doors opens.
 * SpawnJumpPoint creates the door entities from scene config and marks them closed, and
 * RefreshAllKillMons builds the list of monsters that must die. Message handlers registered in
 * Init update counters for kills, hits, buffs, items, pushes and scenarios. CheckOpenDoors tests
 * each closed door's configured conditions against those counters and latches each one as finished
 * or failed; it runs from many handlers and every LS_FRAME_RATE frames in UpdateLockstep. A door
 * whose conditions are all finished is marked opened and opened on the next frame, or after a
 * per-door wait, and entering one door closes the others. Init registers the handlers, and Refresh
 * must run before any door exists in dictDoorState.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Holds all door state for the scene it is given; Refresh clears the counters below through
    /// RefreshAllKillMons and SpawnJumpPoint, so each run starts from zero.
    /// </summary>
    class LSSceneJumpPointSpawner : LSBase
    {
        /// <summary>
        /// Values stored in dictDoorState; a door set to opened is skipped by every later
        /// CheckOpenDoors until SpawnJumpPoint registers it as closed again.
        /// </summary>
        const int DOOR_STATE_OPENED = 1;
        const int DOOR_STATE_CLOSE = 0;
        LSScene scene;
        int sceneID;
        /// <summary>
        /// Maps a door's config object id to its open or closed state; its keys are the doors that
        /// CheckOpenDoors evaluates and OnSomeOneEnterDoor closes.
        /// </summary>
        Dictionary<int, int> dictDoorState = new Dictionary<int, int>();
        Dictionary<int, DoorInfo> dictDoorInfo = new Dictionary<int, DoorInfo>();
        /// <summary>
        /// BuddyIDs of every killed monster, pit or broken object, appended on each kill with
        /// repeats allowed; target-monster conditions look ids up here.
        /// </summary>
        List<long> lstDeadMonsters = new List<long>();
        /// <summary>
        /// Net ids of config entities flagged bNeedKilled that have not died yet; each kill removes
        /// one match, and SPAWN_POINT_CLEAN_UP passes when the list is empty.
        /// </summary>
        List<long> lstAllKillMons = new List<long>();
        /// <summary>
        /// Kill count per TemplateID, read by DEAD_TEMPLATE_MONSTERS_IN_TIME.
        /// </summary>
        Dictionary<int,int> lstDeadMonstersTemplate = new Dictionary<int, int>();
        /// <summary>
        /// Number of times a character of the local camp was hit, keyed by the PID of the attacking
        /// monster or pit.
        /// </summary>
        Dictionary<int, int> lstAttackMonster = new Dictionary<int, int>();
        /// <summary>
        /// Break-body events counted per PID by OnEntityBeBreakBody.
        /// </summary>
        Dictionary<int, int> lstBreakBodyMonster = new Dictionary<int, int>();
        /// <summary>
        /// How many times any character received each buff id.
        /// </summary>
        Dictionary<int, int> lstPlayerGetBuff = new Dictionary<int, int>();
        /// <summary>
        /// One entry per MONSTER_BE_WEAK_IN_TIME condition, built by SpawnJumpPoint; its count
        /// starts at the required number of buff applications and counts down.
        /// </summary>
        List<MonsterGetBuffParam> lstMonsterGetBuffCondition = new List<MonsterGetBuffParam>();
        /// <summary>
        /// One entry per MONSTER_BE_ATTACK_BY_FIVE_IN_TIME condition, accumulating the damage its
        /// target takes.
        /// </summary>
        List<MonsterBeHitFiveDamageParam> lstMonsterBeHitFiveDamage = new List<MonsterBeHitFiveDamageParam>();
        /// <summary>
        /// Push-item PIDs reported finished, each stored once.
        /// </summary>
        List<int> lstPushFinishItem = new List<int>();
        /// <summary>
        /// Scenario ids reported finished, each stored once.
        /// </summary>
        List<int> lstScenario = new List<int>();
        /// <summary>
        /// Set by the message that carries no arguments and cleared by Refresh;
        /// PVM_GAMEOVER_WAIT_NEXT returns it as its result.
        /// </summary>
        bool bInPvmWaitNextState = false;
        /// <summary>
        /// Doors whose conditions are met but whose config sets WaitOpenFrame frames of delay;
        /// UpdateLockstep counts these down.
        /// </summary>
        List<WaitOpenDoor> WaitOpenDoorList = new List<WaitOpenDoor>();
        /// <summary>
        /// Frames since the last periodic CheckOpenDoors; the periodic check is needed because a
        /// time limit can run out without any message arriving.
        /// </summary>
        int tempTime = 0;
        /// <summary>
        /// Check interval in frames; it is the same LS_FRAME_RATE factor that turns configured
        /// seconds into frames.
        /// </summary>
        int checkTime = LSDefine.LS_FRAME_RATE;
        /// <summary>
        /// Caches the scene id once; every DoorData and scene-config lookup in this class uses it.
        /// </summary>
        public LSSceneJumpPointSpawner(LSGame game, LSScene scene) : base(game)
        {
            this.scene = scene;
            sceneID = scene.SceneID;
        }

        /// <summary>
        /// Routes game messages to the handlers below, with two different message ids both going to
        /// OnPushItemFinish. Handlers that change kill, pick, break-body or buff state run
        /// CheckOpenDoors at once. Hit counts, element damage, pushes, scenarios and the pvm flag
        /// are only seen on the next periodic check or another handler's check.
        /// </summary>
        public void Init()
        {
            RegisterMsg<LSEntity, LSEntity, DeadType>(165, OnMonsterKilled);
            RegisterMsg<LSEntity, LSEntity>(167, OnPitKilled);
            RegisterMsg<LSEntity>(169, OnBrokenKilled);
            RegisterMsg<int, long>(183, OnSomeOneEnterDoor);
            RegisterMsg<BattleCopyItem, long>(0x50000102, OnPlayerPickItem);
            RegisterMsg<BattleCopyItem, long>(0x50000106, OnPlayerUseItem);
            RegisterMsg<LSEntity, LSEntity>(163, OnEntityBeAttack);
            RegisterMsg<int>(232, OnEntityBeBreakBody);
            RegisterMsg<LSEntity, LSBuffInstanceData>(82, OnEntityGetBuff);
            RegisterMsg<LSEntity, long>(234, OnMonsterBeAttackByFive);
            RegisterMsg<int>(240, OnPushItemFinish);
            RegisterMsg<int>(242, OnPushItemFinish);
            RegisterMsg<int>(245, OnScenarioFinish);

            RegisterMsg(174, OnPvmInWaitNextState);
        }

        /// <summary>
        /// Called once per logic frame; it runs the periodic door check, then counts down the
        /// delayed doors.
        /// </summary>
        public void UpdateLockstep()
        {
            tempTime++;
            // Equality is enough here because tempTime is set back to zero on every match and
            // nothing else raises it.
            if(tempTime == checkTime)
            {
                CheckOpenDoors();
                tempTime = 0;
            }
            // Each delayed door loses one frame per call, so a door queued with WaitOpenFrame 3
            // drops to 2, then 1, then 0 and opens on the third call.
            for(int i = 0; i < WaitOpenDoorList.Count; i++)
            {
                WaitOpenDoorList[i].waitTimeFrame--;
                if(WaitOpenDoorList[i].waitTimeFrame <= 0)
                {
                    OpenDoor(WaitOpenDoorList[i].doorId);
                    WaitOpenDoorList.Remove(WaitOpenDoorList[i]);
                    // Returning right after Remove keeps the index loop valid once the list
                    // shrinks; as a result at most one delayed door opens per call, and entries
                    // after it are not counted down on that call.
                    return;
                }
            }
        }

        /// <summary>
        /// Records a finished scenario for SCENARIO_FINISH; no door check runs here, so the door
        /// reacts on the next periodic check or another handler's check.
        /// </summary>
        public void OnScenarioFinish(int scenarioId)
        {
            SetDoEventReturnFlag(false);
            if (!lstScenario.Contains(scenarioId))
            {
                lstScenario.Add(scenarioId);
            }
            SetDoEventReturnFlag(false);
        }

        public void OnPvmInWaitNextState()
        {
            bInPvmWaitNextState = true;
        }

        /// <summary>
        /// Starts a run for the scene: clears the waits and the pvm flag, rebuilds the kill
        /// targets, spawns the doors and resets their conditions, then checks once so that doors
        /// whose conditions already hold, such as NONE, open at once. SpawnJumpPoint must come
        /// before the check because it fills dictDoorState and clears the condition flags.
        /// </summary>
        public void Refresh()
        {
            bInPvmWaitNextState = false;
            WaitOpenDoorList.Clear();
            RefreshAllKillMons();
            SpawnJumpPoint();
            CheckOpenDoors();
        }

        /// <summary>
        /// Clears the event counters and rebuilds lstAllKillMons by walking every part, batch and
        /// entity of the stage config. If the stage has no config the list stays empty, so
        /// SPAWN_POINT_CLEAN_UP is met on the first check.
        /// </summary>
        void RefreshAllKillMons()
        {
            lstAllKillMons.Clear();
            lstDeadMonstersTemplate.Clear();
            lstDeadMonsters.Clear();
            lstAttackMonster.Clear();
            lstBreakBodyMonster.Clear();
            lstPlayerGetBuff.Clear();
            lstScenario.Clear();
            var sceneConfigData = DataLayer.Instance.sceneConfigData;
            var sceneInfo = sceneConfigData.GetStageInfo(sceneID);
            if (sceneInfo == null)
                return;
            foreach (var item in sceneInfo.dictPart)
            {
                foreach (var item2 in item.Value.dictStageBatch)
                {
                    foreach (var item3 in item2.Value.dictEntityInfo)
                    {
                        if (item3.Value.bNeedKilled)
                            lstAllKillMons.Add(item3.Value.nNetID);
                    }
                }
            }
        }

        /// <summary>
        /// Shared kill bookkeeping: it records the BuddyID, removes one matching must-kill entry
        /// and raises the template counter, then checks the doors again. For example, killing two
        /// monsters of template 2001 leaves lstDeadMonstersTemplate[2001] at 2.
        /// </summary>
        public void OnMonsterKilled(LSEntity eMonster, LSEntity attacker, DeadType type = DeadType.DEAD_SUCCESS)
        {
            lstDeadMonsters.Add(eMonster.BuddyID);
            // List.Remove drops only the first match, so a net id listed twice in config needs two
            // kills.
            if (lstAllKillMons.Contains(eMonster.BuddyID))
                lstAllKillMons.Remove(eMonster.BuddyID);
            if(lstDeadMonstersTemplate.ContainsKey(eMonster.TemplateID))
            {
                lstDeadMonstersTemplate[eMonster.TemplateID] += 1;
            }
            else
            {
                lstDeadMonstersTemplate[eMonster.TemplateID] = 1;
            }
            CheckOpenDoors();
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Pits count as kills through the same path, with the default dead type.
        /// </summary>
        public void OnPitKilled(LSEntity pit, LSEntity killer)
        {
            OnMonsterKilled(pit, killer);
        }

        /// <summary>
        /// Same bookkeeping as OnMonsterKilled, but for broken objects and without resetting the
        /// event return flag.
        /// </summary>
        public void OnBrokenKilled(LSEntity pit)
        {
            lstDeadMonsters.Add(pit.BuddyID);
            if (lstAllKillMons.Contains(pit.BuddyID))
                lstAllKillMons.Remove(pit.BuddyID);
            if (lstDeadMonstersTemplate.ContainsKey(pit.TemplateID))
            {
                lstDeadMonstersTemplate[pit.TemplateID] += 1;
            }
            else
            {
                lstDeadMonstersTemplate[pit.TemplateID] = 1;
            }
            CheckOpenDoors();
        }

        /// <summary>
        /// When someone enters one door, schedules every other door in dictDoorState to close on
        /// the next frame. The state map is not changed, so doors already marked opened stay
        /// marked, and doors still marked closed can still open through a later check.
        /// </summary>
        public void OnSomeOneEnterDoor(int seatIndex, long doorID)
        {
            SetDoEventReturnFlag(false);
            List<int> listCloseDoors = new List<int>();
            foreach (var pair in dictDoorState)
            {
                // doorID arrives as a long and is compared with the int keys after widening.
                if (pair.Key != doorID)
                {
                    listCloseDoors.Add(pair.Key);
                }
            }
            LogicCommand command = new LogicCommand();
            // Door changes go through a LogicCommand run at the next frame index instead of
            // touching the entities here.
            command.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            command.onCallback += (entityWorld, args) =>
            {
                for (int i = 0; i < listCloseDoors.Count; i++)
                {
                    // Doors are found by matching an entity's BuddyID to a door key; only entities
                    // whose behavior is an LSJumpPointBehavior get OnDoorClose.
                    List<LSEntity> listDoors = entityWorld.EntityCollection.JumpPoints;
                    for (int j = 0; j < listDoors.Count; j++)
                    {
                        if (listDoors[j].BuddyID == listCloseDoors[i])
                        {
                            LSJumpPointBehavior behavior = listDoors[j].GetComponent<LSBehavior>() as LSJumpPointBehavior;
                            if (behavior != null)
                            {
                                behavior.OnDoorClose();
                            }
                        }
                    }
                }
            };
            game.ProcessGameMsg(null, (int)GameMsgID.GAME_MSG_LOGIC_START, command);
        }

        /// <summary>
        /// Evaluates every closed door. Each unfinished condition is tested by its type, and a true
        /// result latches isFinish so the condition is never tested again. A condition marked
        /// failed stays unfinished, which keeps its door closed until SpawnJumpPoint clears the
        /// flag. Doors with every condition finished are collected during the scan, then marked and
        /// opened in a second pass.
        /// </summary>
        void CheckOpenDoors()
        {
            List<int> list_open = new List<int>();
            DoorData doorData = DataLayer.Instance.doorData;
            var iter = dictDoorState.GetEnumerator();
            DoorInfo displayDoor = null;
            while (iter.MoveNext())
            {
                int doorID = iter.Current.Key;
                int state = iter.Current.Value;
                DoorInfo doorInfo = doorData.GetDoorInfo(sceneID, doorID);
                // A door with no DoorInfo in config is never evaluated, so this check never opens
                // it.
                if (doorInfo == null) continue;
                if(doorInfo.doorOpenConditionDesc != null && scene.CurPartID == doorInfo.doorOpenConditionDesc.nShowPart)
                {
                    displayDoor = doorInfo;
                }
                if (state == DOOR_STATE_OPENED)
                {
                    continue;
                }
                // Starts true, so a door whose condition list is empty opens on the first check.
                bool isAllFinish = true;
                for (int i = 0; i < doorInfo.ListDoorOpenCondition.Count; i++)
                {
                    if (doorInfo.ListDoorOpenCondition[i].isFinish)
                        continue;
                    DoorOpenCond condition = doorInfo.ListDoorOpenCondition[i].eConditionType;
                    // Failed conditions are not tested again; they count as unfinished below.
                    if(doorInfo.ListDoorOpenCondition[i].failed)
                    {
                        doorInfo.ListDoorOpenCondition[i].isFinish = false;
                    }
                    else
                    {
                        switch (condition)
                        {
                            case DoorOpenCond.SPAWN_POINT_CLEAN_UP:
                                // lstAllKillMons shrinks on every must-kill death, so zero means
                                // all of them died.
                                if (lstAllKillMons.Count == 0)
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.DEAD_TARGET_MONSTERS:
                                if (IsAllTargetMonstersDead(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.DEAD_TARGET_MONSTERS_IN_TIME:
                                if (IsAllTargetMonstersDeadInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            // NONE finishes on the first check, so a door with only this condition
                            // opens as soon as Refresh runs.
                            case DoorOpenCond.NONE:
                                doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.DEAD_TEMPLATE_MONSTERS_IN_TIME:
                                if (IsAllTemplateMonstersDeadInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.PICK_ITEM_NUM_IN_TIME:
                                if (IsPickItemInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.ATTACK_TARGET_NUM_IN_TIME:
                                if (IsAttackNumInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.BREAK_BODY_IN_TIME:
                                if (IsBreakBodyInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.TARGET_ALIVE_IN_TIME:
                                if(IsTargetAliveInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.PLAYER_GET_BUFF_IN_TIME:
                                if (IsPlayerGetBuffInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.MONSTER_BE_WEAK_IN_TIME:
                                if (IsMonsterGetBuffInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.MONSTER_BE_ATTACK_BY_FIVE_IN_TIME:
                                if (IsMonsterBeHitFiveInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.PUSH_ITEM_COMPLETE:
                                if (IsPushItemFinish(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.SCENARIO_FINISH:
                                if (IsScenarioFinish(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.PVM_GAMEOVER_WAIT_NEXT:
                                if (IsPvmGameOverWaitNext(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                            case DoorOpenCond.COMPLETE_GAME_EVENT:
                                if (IsCompleteGameEventInTime(doorInfo.ListDoorOpenCondition[i]))
                                    doorInfo.ListDoorOpenCondition[i].isFinish = true;
                                break;
                        }
                    }
                    
                    if (!doorInfo.ListDoorOpenCondition[i].isFinish)
                    {
                        isAllFinish = false;
                    }

                }
                if (isAllFinish)
                {
                    list_open.Add(doorID);
                }
            }

            for (int i = 0; i < list_open.Count; i++)
            {
                // Marking the door opened before any delay starts keeps a later check from queuing
                // it again while it waits.
                if(dictDoorState.ContainsKey(list_open[i]))
                    dictDoorState[list_open[i]] = DOOR_STATE_OPENED;
                DoorInfo info = doorData.GetDoorInfo(sceneID, list_open[i]);
                // A WaitOpenFrame above zero hands the open to UpdateLockstep; otherwise the open
                // command is sent now and runs on the next frame.
                if(info.WaitOpenFrame > 0)
                {
                    WaitOpenDoor waitDoor = new WaitOpenDoor();
                    waitDoor.doorId = list_open[i];
                    waitDoor.waitTimeFrame = info.WaitOpenFrame;
                    WaitOpenDoorList.Add(waitDoor);
                }
                else OpenDoor(list_open[i]);
            }
        }

        void ParseDoorOpenCondition()
        {
            
        }

        /// <summary>
        /// The param is a ';'-separated list of BuddyIDs such as "101;102"; the result is true only
        /// when each of them appears in lstDeadMonsters. No time limit applies.
        /// </summary>
        bool IsAllTargetMonstersDead(DoorOpenCondition doorOpenCondition)
        {
            string strCircleMonsterIDParam = doorOpenCondition.sConditionParam;
            var strIndex = strCircleMonsterIDParam.Split(';');
            for (int i = 0; i < strIndex.Length; i++)
            {
                if (!lstDeadMonsters.Contains(long.Parse(strIndex[i])))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The param is "seconds;id;id...", and the limit is measured against SceneActiveAccTime
        /// rather than ScenePartActiveAccTime. Once the limit is exceeded the condition is marked
        /// failed. Otherwise progress counts the listed ids that are dead: for "30;101;102" with
        /// only 101 dead, progress is 1, progressMax is 2 and the result is false.
        /// </summary>
        bool IsAllTargetMonstersDeadInTime(DoorOpenCondition doorOpenCondition)
        {
            string strCircleMonsterIDParam = doorOpenCondition.sConditionParam;
            var strIndex = strCircleMonsterIDParam.Split(';');
            if (strIndex.Length < 2)
                return false;
            // Configured seconds times LS_FRAME_RATE gives the limit in the same units as the
            // scene timers it is compared with.
            int passTime = int.Parse(strIndex[0]) * LSDefine.LS_FRAME_RATE;
            // The test is strictly greater, so a check on exactly the limit frame still counts as
            // in time.
            if (scene.SceneActiveAccTime > passTime)
            {
                doorOpenCondition.failed = true;
                return false;
            }
            bool bRe = true;
            int progress = 0;
            for (int i = 1; i < strIndex.Length; i++)
            {
                if (lstDeadMonsters.Contains(long.Parse(strIndex[i])))
                {
                    progress++;
                }
                else bRe = false;
            }
            doorOpenCondition.progress = progress;
            doorOpenCondition.progressMax = strIndex.Length - 1;
            doorOpenCondition.progressLimitTime = passTime;
            return bRe;
        }

        /// <summary>
        /// The param's first field is a game event id, and GameEventManager decides the result.
        /// While the event is incomplete, its limitTime times LS_FRAME_RATE goes into
        /// progressLimitTime, and failed is set when the manager reports failure, which keeps the
        /// door closed for the rest of the run.
        /// </summary>
        bool IsCompleteGameEventInTime(DoorOpenCondition doorOpenCondition)
        {
            if (string.IsNullOrEmpty(doorOpenCondition.sConditionParam))
                return false;
            string[] strIndex = doorOpenCondition.sConditionParam.Split(';');
            if (strIndex.Length == 0)
                return false;
            int eventId = int.Parse(strIndex[0]);
            if (game.GameEventManager.CheckEventComplete(eventId))
                return true;
            else
            {
                GameEvent e = game.GameEventManager.GetGameEvent(eventId);
                doorOpenCondition.progressLimitTime = e.limitTime * LSDefine.LS_FRAME_RATE;
                doorOpenCondition.failed = game.GameEventManager.CheckEventFailure(eventId);
                return false;
            }
        }

        /// <summary>
        /// The param is "templateId;count;seconds", where 0 seconds means no limit; kills come from
        /// lstDeadMonstersTemplate and time from ScenePartActiveAccTime. For example, with
        /// "2001;3;60", three kills of template 2001 before the part timer passes 60 *
        /// LS_FRAME_RATE finish the condition, and if the timer passes first it fails.
        /// </summary>
        bool IsAllTemplateMonstersDeadInTime(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 3)
                return false;
            int passTime = int.Parse(strCircleIndex[2]) * LSDefine.LS_FRAME_RATE;
            int templateId = int.Parse(strCircleIndex[0]);
            int count = int.Parse(strCircleIndex[1]);
            int dieCount = 0;
            lstDeadMonstersTemplate.TryGetValue(templateId, out dieCount);
            doorOpenCondition.progress = dieCount;
            doorOpenCondition.progressMax = count;
            doorOpenCondition.progressLimitTime = passTime;
            if (passTime == 0)
            {
                if (dieCount >= count)
                {
                    return true;
                }
            }
            else
            {
                if(dieCount >= count && scene.ScenePartActiveAccTime <= passTime)
                {
                    return true;
                }
                if(scene.ScenePartActiveAccTime > passTime)
                {
                    doorOpenCondition.failed = true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// The param is "itemId;count" and no time field is read. The count is the copy-wide pick
        /// tally that OnPlayerPickItem raises and OnPlayerUseItem lowers, so using an item can drop
        /// it back below the target before a check latches it.
        /// </summary>
        bool IsPickItemInTime(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 2)
                return false;
            int id = int.Parse(strCircleIndex[0]);
            int count = int.Parse(strCircleIndex[1]);
            int num = 0;
            game.CurCopy.lstPickItem.TryGetValue(id, out num);
            doorOpenCondition.progress = num;
            doorOpenCondition.progressMax = count;
            if (num >= count)
            { 
                return true;
            }
            return false;
        }

        /// <summary>
        /// The param is "monsterPID;attackNum;seconds", and the condition rewards being hit fewer
        /// than attackNum times by that monster. It passes once the part timer exceeds the limit
        /// with fewer hits, or once the monster is really dead with fewer hits, and reaching
        /// attackNum marks it failed. For example, with "3001;5;20", four hits followed by the
        /// monster's death finish it, while a fifth hit fails it.
        /// </summary>
        bool IsAttackNumInTime(DoorOpenCondition doorOpenCondition)
        {
            string[] strIndex = doorOpenCondition.sConditionParam.Split(';');
            if (strIndex.Length < 3)
                return false;
            int passTime = int.Parse(strIndex[2]) * LSDefine.LS_FRAME_RATE;
            int monsterPID = int.Parse(strIndex[0]);
            int attackNum = int.Parse(strIndex[1]);
            int curAttackNum;
            lstAttackMonster.TryGetValue(monsterPID, out curAttackNum);
            doorOpenCondition.progress = curAttackNum;
            doorOpenCondition.progressMax = attackNum;
            doorOpenCondition.progressLimitTime = passTime;
            if (scene.ScenePartActiveAccTime > passTime && curAttackNum < attackNum)
            {
                return true;
            }
            else
            {
                if(curAttackNum >= attackNum)
                {
                    doorOpenCondition.failed = true;
                }
                // A missing entity leaves the condition pending instead of passing it.
                LSEntity monster = game.Main_EntityWorld.EntityManager.GetEntityByPid(monsterPID);
                if (monster == null)
                    return false;
                else if (monster.Attribute.IsRealyDead && curAttackNum < attackNum)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The param is "monsterPid;count;seconds", where 0 seconds means no limit, and the counts
        /// come from OnEntityBeBreakBody. With a limit the timeout is tested before the count, so
        /// reaching the count after the part timer runs out fails instead of passing.
        /// </summary>
        bool IsBreakBodyInTime(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 3)
                return false;
            int monsterId = int.Parse(strCircleIndex[0]);
            int breakBodyNum = int.Parse(strCircleIndex[1]);
            int passTime = int.Parse(strCircleIndex[2]) * LSDefine.LS_FRAME_RATE;
            int breakBodyCount = 0;
            lstBreakBodyMonster.TryGetValue(monsterId, out breakBodyCount);
            doorOpenCondition.progress = breakBodyCount;
            doorOpenCondition.progressMax = breakBodyNum;
            doorOpenCondition.progressLimitTime = passTime;
            if (passTime == 0)
            {
                if (breakBodyCount >= breakBodyNum)
                {
                    return true;
                }
            }
            else
            {
                if(scene.ScenePartActiveAccTime > passTime)
                {
                    doorOpenCondition.failed = true;
                    return false;
                }
                if (breakBodyCount >= breakBodyNum && scene.ScenePartActiveAccTime <= passTime)
                {
                    return true;
                }

            }

            return false;
        }

        /// <summary>
        /// The param is "targetPID;seconds"; the condition passes once ScenePartActiveAccTime
        /// exceeds the limit while the target exists and is alive. It never sets failed, so a dead
        /// target only leaves it pending, and the progress fields are zeroed because no count is
        /// involved.
        /// </summary>
        bool IsTargetAliveInTime(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 2)
                return false;
            int targetPID = int.Parse(strCircleIndex[0]);
            int passTime = int.Parse(strCircleIndex[1]) * LSDefine.LS_FRAME_RATE;
            LSEntity player = game.Main_EntityWorld.EntityManager.GetEntityByPid(targetPID);
            doorOpenCondition.progress = 0;
            doorOpenCondition.progressMax = 0;
            doorOpenCondition.progressLimitTime = passTime;
            if (scene.ScenePartActiveAccTime > passTime && player != null && player.Attribute.IsAlive)
            { 
                return true;
            }

            return false;
        }

        /// <summary>
        /// The param is "buffId;num;seconds", where 0 seconds means no limit, counted from
        /// lstPlayerGetBuff. With a limit, failure is tested against SceneActiveAccTime, while
        /// success needs ScenePartActiveAccTime within the limit.
        /// </summary>
        bool IsPlayerGetBuffInTime(DoorOpenCondition doorOpenCondition)
        {
          
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 3)
                return false;
            int buffId = int.Parse(strCircleIndex[0]);
            int num = int.Parse(strCircleIndex[1]);
            int passTime = int.Parse(strCircleIndex[2]) * LSDefine.LS_FRAME_RATE;
            int curBuffNum = 0;
            lstPlayerGetBuff.TryGetValue(buffId, out curBuffNum);
            doorOpenCondition.progress = curBuffNum;
            doorOpenCondition.progressMax = num;
            doorOpenCondition.progressLimitTime = passTime;
            if (passTime == 0)
            {
                if (curBuffNum >= num)
                {
                    return true;
                }

            }
            else
            {
                if(scene.SceneActiveAccTime > passTime)
                {
                    doorOpenCondition.failed = true;
                    return false;
                }
                if (curBuffNum >= num && scene.ScenePartActiveAccTime <= passTime)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The param is "monsterPID;buffId;num;seconds". The count lives in the
        /// lstMonsterGetBuffCondition entry that SpawnJumpPoint made for this pid and buff;
        /// OnEntityGetBuff lowers it on each application, and zero or below passes. For example,
        /// with "3001;50;2;20", two applications of buff 50 on entity 3001 take the count from 2 to
        /// 0. With a limit, success is checked before the SceneActiveAccTime timeout.
        /// </summary>
        bool IsMonsterGetBuffInTime(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 4)
                return false;
            int monsterPID = int.Parse(strCircleIndex[0]);
            int buffId = int.Parse(strCircleIndex[1]);
            int num = int.Parse(strCircleIndex[2]);
            int passTime = int.Parse(strCircleIndex[3]) * LSDefine.LS_FRAME_RATE;
            doorOpenCondition.progress = 0;
            doorOpenCondition.progressMax = 0;
            doorOpenCondition.progressLimitTime = passTime;
            if (passTime == 0)
            {
                for (int i = 0; i < lstMonsterGetBuffCondition.Count; i++)
                {
                    if (lstMonsterGetBuffCondition[i].pid == monsterPID && lstMonsterGetBuffCondition[i].buffId == buffId)
                    {
                        if(lstMonsterGetBuffCondition[i].count <= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < lstMonsterGetBuffCondition.Count; i++)
                {
                    if (lstMonsterGetBuffCondition[i].pid == monsterPID && lstMonsterGetBuffCondition[i].buffId == buffId)
                    {
                        if (lstMonsterGetBuffCondition[i].count <= 0 && scene.ScenePartActiveAccTime <= passTime)
                        {
                            return true;
                        }
                    }
                }
                if(scene.SceneActiveAccTime > passTime)
                {
                    doorOpenCondition.failed = true;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The param is "monsterPID;element;damage;seconds". Damage that OnMonsterBeAttackByFive
        /// collects in the matching lstMonsterBeHitFiveDamage entry is reported as progress and
        /// passes at or above the damage field. With a limit, SceneActiveAccTime past the limit
        /// fails the condition first, and success also needs ScenePartActiveAccTime within the
        /// limit.
        /// </summary>
        bool IsMonsterBeHitFiveInTime(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 4)
                return false;
            int monsterPID = int.Parse(strCircleIndex[0]);
            int hitFive = int.Parse(strCircleIndex[1]);
            int damage = int.Parse(strCircleIndex[2]);
            int passTime = int.Parse(strCircleIndex[3]) * LSDefine.LS_FRAME_RATE;
            doorOpenCondition.progress = 0;
            doorOpenCondition.progressMax = damage;
            doorOpenCondition.progressLimitTime = passTime;
            if (passTime == 0)
            {
                for (int i = 0; i < lstMonsterBeHitFiveDamage.Count; i++)
                {
                    if (lstMonsterBeHitFiveDamage[i].pid == monsterPID && lstMonsterBeHitFiveDamage[i].fiveElement == hitFive)
                    {
                        doorOpenCondition.progress = lstMonsterBeHitFiveDamage[i].damage;
                        if (lstMonsterBeHitFiveDamage[i].damage >= damage)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (scene.SceneActiveAccTime > passTime)
                {
                    doorOpenCondition.failed = true;
                    return false;
                }
                for (int i = 0; i < lstMonsterBeHitFiveDamage.Count; i++)
                {
                    if (lstMonsterBeHitFiveDamage[i].pid == monsterPID && lstMonsterBeHitFiveDamage[i].fiveElement == hitFive)
                    {
                        doorOpenCondition.progress = lstMonsterBeHitFiveDamage[i].damage;
                        if (lstMonsterBeHitFiveDamage[i].damage >= damage && scene.ScenePartActiveAccTime <= passTime)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The param is "pid;seconds", where 0 seconds means no limit; the condition passes once
        /// OnPushItemFinish has recorded the pid. With a limit, success is tested before the
        /// SceneActiveAccTime timeout.
        /// </summary>
        bool IsPushItemFinish(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 2)
                return false;
            int pid = int.Parse(strCircleIndex[0]);
            int passTime = int.Parse(strCircleIndex[1]) * LSDefine.LS_FRAME_RATE;
            if(passTime == 0)
            {
                if (lstPushFinishItem.Contains(pid))
                {
                    return true;
                }
            }
            else
            {
                if(lstPushFinishItem.Contains(pid) && scene.ScenePartActiveAccTime <= passTime)
                {
                    return true;
                }
                if(scene.SceneActiveAccTime > passTime)
                {
                    doorOpenCondition.failed = true;
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The param's first field is a scenario id, looked up in lstScenario.
        /// </summary>
        bool IsScenarioFinish(DoorOpenCondition doorOpenCondition)
        {
            string builderCircleStr = doorOpenCondition.sConditionParam;
            var strCircleIndex = builderCircleStr.Split(';');
            if (strCircleIndex.Length < 1)
                return false;
            int scenarioId = int.Parse(strCircleIndex[0]);
            if (lstScenario.Contains(scenarioId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores its param and returns the flag that the pvm wait message sets.
        /// </summary>
        bool IsPvmGameOverWaitNext(DoorOpenCondition doorOpenCondition)
        {
            return bInPvmWaitNextState;
        }

        /// <summary>
        /// Raises the copy-wide count for the picked item id, starting it at 1, broadcasts the
        /// update, then checks the doors so PICK_ITEM_NUM_IN_TIME can finish.
        /// </summary>
        private void OnPlayerPickItem(BattleCopyItem itemData, long playerId)
        {
            if(game.CurCopy.lstPickItem.ContainsKey(itemData.m_nItemID))
            {
                game.CurCopy.lstPickItem[itemData.m_nItemID] += 1;
            }
            else
            {
                game.CurCopy.lstPickItem[itemData.m_nItemID] = 1;
            }
            Broadcast((DgMsgID)DgGfMsgID.MSG_SCENE_ItemUpdate, itemData.m_nItemID);
            CheckOpenDoors();
        }

        /// <summary>
        /// Lowers the count only for an item id that is already tracked, then broadcasts and checks
        /// the doors.
        /// </summary>
        private void OnPlayerUseItem(BattleCopyItem itemData, long playerId)
        {
            if (game.CurCopy.lstPickItem.ContainsKey(itemData.m_nItemID))
            {
                game.CurCopy.lstPickItem[itemData.m_nItemID] -= 1;
            }
            Broadcast((DgMsgID)DgGfMsgID.MSG_SCENE_ItemUpdate, itemData.m_nItemID);
            CheckOpenDoors();
        }

        /// <summary>
        /// Counts hits by monsters or pits on characters of the local player's camp, keyed by
        /// attacker PID, and counts nothing while EntitySelf is null. No door check runs here, so
        /// ATTACK_TARGET_NUM_IN_TIME sees the count on the next check.
        /// </summary>
        public void OnEntityBeAttack(LSEntity player, LSEntity attacker)
        {
            if(game.Main_EntityWorld.EntitySelf != null)
            {
                if (player.Camp == game.Main_EntityWorld.EntitySelf.Camp && player.IsCharacter && (attacker.IsMonster || attacker.IsPit))
                {
                    if(lstAttackMonster.ContainsKey(attacker.PID) )
                    {
                        lstAttackMonster[attacker.PID] += 1;
                    }
                    else
                    {
                        lstAttackMonster[attacker.PID] = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Counts break-body events per PID and checks the doors again.
        /// </summary>
        public void OnEntityBeBreakBody(int Pid)
        {
            if (lstBreakBodyMonster.ContainsKey(Pid))
            {
                lstBreakBodyMonster[Pid] += 1;
            }
            else
            {
                lstBreakBodyMonster[Pid] = 1;
            }
            CheckOpenDoors();
        }

        /// <summary>
        /// Each buff has two effects: a buff on any character raises lstPlayerGetBuff, and any
        /// entity that matches a MONSTER_BE_WEAK_IN_TIME entry by PID and buff id lowers that
        /// entry's count.
        /// </summary>
        public void OnEntityGetBuff(LSEntity entity,LSBuffInstanceData buff)
        {
            if (entity.IsCharacter)
            {
                if (lstPlayerGetBuff.ContainsKey(buff.buffId))
                {
                    lstPlayerGetBuff[buff.buffId] += 1;
                }
                else
                {
                    lstPlayerGetBuff[buff.buffId] = 1;
                }
            }

            // Every matching entry is lowered, so two doors watching the same pid and buff both
            // advance from one application.
            for(int i = 0; i < lstMonsterGetBuffCondition.Count; i++)
            {
                if(lstMonsterGetBuffCondition[i].pid == entity.PID && lstMonsterGetBuffCondition[i].buffId == buff.buffId)
                {
                    lstMonsterGetBuffCondition[i].count--;
                }
            }
            CheckOpenDoors();
        }

        public void OnMonsterBeAttackByFive(LSEntity entity, long damage)
        {
            // The element is read from the entity that was hit, not from the attack. Damage is
            // added only to entries SpawnJumpPoint already created, and those entries start at
            // zero.
            int fiveElements = entity.Attribute.curFiveElements;
            if (entity.IsMonster)
            {
                for(int i = 0; i < lstMonsterBeHitFiveDamage.Count; i++)
                {
                    if(lstMonsterBeHitFiveDamage[i].pid == entity.PID && lstMonsterBeHitFiveDamage[i].fiveElement == fiveElements)
                    {
                        lstMonsterBeHitFiveDamage[i].damage += damage;
                    }
                }
            }
        }

        /// <summary>
        /// Records a pushed item once; duplicates are ignored and no door check runs.
        /// </summary>
        void OnPushItemFinish(int pid)
        {
            if(!lstPushFinishItem.Contains(pid))
            lstPushFinishItem.Add(pid);
        }

        /// <summary>
        /// Creates one jump-point entity per config object and registers each one as closed. It
        /// then resets every condition of those doors and builds trackers for the buff and
        /// element-damage types, which need counts that survive between checks.
        /// </summary>
        public void SpawnJumpPoint()
        {
            var sceneConfigData = DataLayer.Instance.sceneConfigData;

            // 采用动态创建方式
            List<ObjInfo> listJumpPoints = sceneConfigData.GetJumpPoint(sceneID);
            // With no jump points in config, dictDoorState is left as it was, and the reset below
            // runs over those earlier doors.
            if (listJumpPoints != null)
            {
                dictDoorState.Clear();
                for (int i = 0; i < listJumpPoints.Count; ++i)
                {
                    game.AddEntity(LSEntityFactory.CreateJumpPoint(game.Main_EntityWorld, listJumpPoints[i], sceneID));
                    // Dictionary.Add throws if the config lists the same object id twice.
                    dictDoorState.Add(listJumpPoints[i].nObjID, DOOR_STATE_CLOSE);
                }
            }
            //缓存数据
            var doorData = DataLayer.Instance.doorData;
            // The trackers are rebuilt from scratch so that repeated Refresh calls do not stack
            // entries.
            lstMonsterGetBuffCondition.Clear();
            lstMonsterBeHitFiveDamage.Clear();
            lstPushFinishItem.Clear();
            var iter = dictDoorState.GetEnumerator();
            while (iter.MoveNext())
            {
                int doorID = iter.Current.Key;
                int state = iter.Current.Value;
                DoorInfo doorInfo = doorData.GetDoorInfo(sceneID, doorID);
                if (doorInfo == null) continue;

                for(int i = 0; i < doorInfo.ListDoorOpenCondition.Count; i++)
                {
                    // Clearing both flags lets conditions that finished or failed in an earlier
                    // run be tested again.
                    doorInfo.ListDoorOpenCondition[i].isFinish = false;
                    doorInfo.ListDoorOpenCondition[i].failed = false;
                    DoorOpenCond condition = doorInfo.ListDoorOpenCondition[i].eConditionType;
                    var condStr = doorInfo.ListDoorOpenCondition[i].sConditionParam.Split(';');
                    switch (condition)
                    {
                        case DoorOpenCond.MONSTER_BE_WEAK_IN_TIME:
                            if (condStr.Length < 4)
                                break;
                            int monsterPID = int.Parse(condStr[0]);
                            int buffId = int.Parse(condStr[1]);
                            int num = int.Parse(condStr[2]);
                            int passTime = int.Parse(condStr[3]) * LSDefine.LS_FRAME_RATE;
                            MonsterGetBuffParam mgbcondition = new MonsterGetBuffParam();
                            mgbcondition.pid = monsterPID;
                            mgbcondition.buffId = buffId;
                            mgbcondition.count = num;
                            mgbcondition.limitTime = passTime;
                            lstMonsterGetBuffCondition.Add(mgbcondition);
                            break;
                        case DoorOpenCond.MONSTER_BE_ATTACK_BY_FIVE_IN_TIME:
                            if (condStr.Length < 4)
                                break;
                            int monsterPID1 = int.Parse(condStr[0]);
                            int hitFive = int.Parse(condStr[1]);
                            int damage = int.Parse(condStr[2]);
                            int passTime1 = int.Parse(condStr[3]) * LSDefine.LS_FRAME_RATE;
                            MonsterBeHitFiveDamageParam mbhfcondition = new MonsterBeHitFiveDamageParam();
                            mbhfcondition.pid = monsterPID1;
                            mbhfcondition.fiveElement = hitFive;
                            mbhfcondition.damage = 0;
                            mbhfcondition.limitTime = passTime1;
                            lstMonsterBeHitFiveDamage.Add(mbhfcondition);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Schedules OnOpenDoor on the next frame for every jump-point entity whose BuddyID equals
        /// doorId.
        /// </summary>
        void OpenDoor(int doorId)
        {
            // 调用开门接口
            LogicCommand doorCmd = new LogicCommand();
            doorCmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            doorCmd.onCallback += (entityWorld, args) => {
                List<LSEntity> listDoors = game.Main_EntityWorld.EntityCollection.JumpPoints;
                for (int i = 0; i < listDoors.Count; ++i)
                {
                    if (listDoors[i].BuddyID == doorId)
                    {
                        LSJumpPointBehavior behavior = listDoors[i].GetComponent<LSBehavior>() as LSJumpPointBehavior;
                        if (behavior != null)
                        {
                            behavior.OnOpenDoor();
                        }
                    }
                }
            };
            game.ProcessGameMsg(null, (int)GameMsgID.GAME_MSG_LOGIC_START, doorCmd);
        }

        /// <summary>
        /// Matches the two door states, with CLOSE at 0 and OPEN at 1; dictDoorState stores the int
        /// constants instead.
        /// </summary>
        enum DoorState
        {
            CLOSE,
            OPEN,
        }
    }
}
