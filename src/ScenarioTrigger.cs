/*
 * Watches game messages during a stage and starts scenarios when the stage's trigger units fire.
 * Init builds two lookup tables that pair trigger types with message ids. StartScenarioTrigger
 * loads the stage's units, registers OnTrigger for the message of each unit type, and activates
 * the watcher. Each incoming message is turned back into a trigger type and checked against the
 * units in list order. The first unit that fires starts its scenario through scenarioManager, or,
 * if it has a delay, is held until Update finds the delay done. The class also records boss
 * monster ids and scenario NPC ids, which IsScenarioMonster and IsScenarioNpc read.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    class ScenarioTrigger : LSBase
    {
        private GameData.StageTrigger                                       StageTrigger;
        private          int                                                buryPointID=10;//剧情触发器初始化
        private          GameData.ScenarioData                              Scedata;
        /// <summary>
        /// RegisterMsg2Trigger fills both tables once, keyed by the int value of each enum.
        /// </summary>
        private          Dictionary<int, DgMsgID>                           m_dictTrigger2Msg;
        private          Dictionary<int, GameData.ScenarioTriggerType>      m_dictMsg2Trigger;
        private          List<GameData.ScenarioTriggerType>                 m_listTriggerType;
        /// <summary>
        /// The current stage's units, in stage order; CheckStageTrigger scans them in this order
        /// and stops at the first that fires.
        /// </summary>
        private          List<GameData.Stage_TriggerUnit>                   m_listTriggerUnit;
        /// <summary>
        /// Keyed by monster id from Trigger_BossLife and Trigger_BossLifeLoop units;
        /// IsScenarioMonster reads it.
        /// </summary>
        private          Dictionary<long, GameData.Stage_TriggerUnit>       m_listHpUnit;
        private          List<long>                                         m_listScenarioNpc;
        /// <summary>
        /// Holds each registered message id once, however many units use it, so ClearListeners can
        /// remove them.
        /// </summary>
        private          List<DgMsgID>                                      m_registerMsgList;
        /// <summary>
        /// Gates OnTrigger only; delayed units already waiting keep firing in Update while this is
        /// false.
        /// </summary>
        private          bool                                               bIsActive = false;//是否监听激活
        private          bool                                               bIsFinish = false;//副本是否通关
        //延迟剧情
        private List<GameData.Stage_TriggerUnit> delayTriggerUnits;
        
        public ScenarioTrigger(LSGame game):base(game)
        {
            
        }

        /// <summary>
        /// Must run first, because every collection is created here. The other methods use these
        /// collections without null checks, except that m_listHpUnit and m_listScenarioNpc are
        /// checked in two places.
        /// </summary>
        public void Init(object obj)
        {
            Scedata            = GameData.DataLayer.Instance.scenarioData;
            m_dictTrigger2Msg = new Dictionary<int, DgMsgID>();
            m_dictMsg2Trigger = new Dictionary<int, GameData.ScenarioTriggerType>();
            m_listTriggerType = new List<GameData.ScenarioTriggerType>();
            m_listTriggerUnit = new List<GameData.Stage_TriggerUnit>();
            m_listHpUnit       = new Dictionary<long, GameData.Stage_TriggerUnit>();
            m_listScenarioNpc = new List<long>();
            m_registerMsgList = new List<DgMsgID>();
            delayTriggerUnits  = new List<GameData.Stage_TriggerUnit>();
            RegisterMsg2Trigger();
        }

        public bool IsScenarioMonster(long MonsID)
        {
            if (m_listHpUnit.ContainsKey(MonsID))
                return true;
            return false;
        }
        
        //监听事件
        public void RegisterMsg2Trigger()
        {
            // Paired by position with dgMsg below: index 0 links ONSTAGEENTER with
            // BATTLEWAVE_ENTER, index 4 links ONENTITYDEAD with ACTOR_DEAD, and index 5 links
            // ONHPLOW_HPLOOP with ACTOR_HP_CHANGE. An entry added to one array needs its partner
            // at the same index in the other.
            GameData.ScenarioTriggerType[] type = new GameData.ScenarioTriggerType[]
            {
                GameData.ScenarioTriggerType.ONSTAGEENTER, GameData.ScenarioTriggerType.ONSTAGELEAVE,
                GameData.ScenarioTriggerType.ONSTAGEWAVE,  GameData.ScenarioTriggerType.ONENTITYENTER,
                GameData.ScenarioTriggerType.ONENTITYDEAD, GameData.ScenarioTriggerType.ONHPLOW_HPLOOP,
                GameData.ScenarioTriggerType.ONHEALTHLOOP,GameData.ScenarioTriggerType.ONHEALTH,
                GameData.ScenarioTriggerType.ONHEALTHBEHAVIOR, GameData.ScenarioTriggerType.ONENTITY_SATATE_TRIGGER,
                GameData.ScenarioTriggerType.ONROUNDCHANGE, GameData.ScenarioTriggerType.ONPRESS,
                GameData.ScenarioTriggerType.ONNEWLIFE_HPLOW, GameData.ScenarioTriggerType.ONRECYCLE,
                GameData.ScenarioTriggerType.ONCATCHSUCCESS, GameData.ScenarioTriggerType.ONTURNROUND
            };

            DgMsgID[] dgMsg = new DgMsgID[]
            {
                DgMsgID.BATTLEWAVE_ENTER, DgMsgID.BATTLEWAVE_FINISH,    DgMsgID.BATTLEWAVE_STARTWAVE,
                DgMsgID.ACTOR_BORN,       DgMsgID.ACTOR_DEAD,
                DgMsgID.ACTOR_HP_CHANGE,  DgMsgID.ACTOR_HPLOOP_CHANGE,  DgMsgID.ACTOR_HEALTH,
                DgMsgID.ACTOR_HEALTHBEHAVIOR,DgMsgID.ACTOR_BTSTATE,     DgMsgID.BATTLE_NEWROUND,
                DgMsgID.ACTOR_CLICK,      DgMsgID.ACTOR_LIFE_MODIFY,    DgMsgID.ACTOR_RECYCLE,
                DgMsgID.LSYBALL_CATCHED,  DgMsgID.BATTLE_TURNROUND
            };

            // Runs to the shorter length, and ContainsKey keeps the first pairing when a type or
            // message appears twice, so calling this again adds nothing.
            for (int i = 0; i < type.Length && i < dgMsg.Length; i++)
            {
                if (!m_dictMsg2Trigger.ContainsKey((int) dgMsg[i]))
                    m_dictMsg2Trigger.Add((int) dgMsg[i], type[i]);
                if (!m_dictTrigger2Msg.ContainsKey((int) type[i]))
                    m_dictTrigger2Msg.Add((int) type[i], dgMsg[i]);
            }
        }

        /// <summary>
        /// Messages outside the table give UNKOWN_TYPE.
        /// </summary>
        public GameData.ScenarioTriggerType GetTriggerType(DgMsgID msgId)
        {
            if (m_dictMsg2Trigger.ContainsKey((int) msgId))
            {
                return m_dictMsg2Trigger[(int) msgId];
            }

            return GameData.ScenarioTriggerType.UNKOWN_TYPE;
        }

        /// <summary>
        /// Trigger types outside the table, such as ONWIN, give UNKNOWN_MSG, and RegisterMsg then
        /// listens under that id.
        /// </summary>
        public DgMsgID GetTriggerDgMsg(GameData.ScenarioTriggerType type)
        {
            if (m_dictTrigger2Msg.ContainsKey((int) type))
            {
                return m_dictTrigger2Msg[(int) type];
            }

            return DgMsgID.UNKNOWN_MSG;
        }

        public void Update()
        {
            CheckDelayTrigger();
        }

        public override void Destroy()
        {
            RemoveMsg();
        }

        /// <summary>
        /// Works from m_listTriggerType, so it covers the current stage's unit types;
        /// ClearListeners instead uses every message recorded in m_registerMsgList.
        /// </summary>
        public void RemoveMsg()
        {
            for (int i = 0; i < m_listTriggerType.Count; i++)
            {
                DgMsgID tem = GetTriggerDgMsg(m_listTriggerType[i]);
                RemoveListener<object, object, DgMsgID>(tem, OnTrigger);
            }
        }

        /// <summary>
        /// Expects StageTrigger to be set, as StartScenarioTrigger does before calling this.
        /// </summary>
        public void RegisterMsg()
        {
            //设置副本监听状态
            GameData.Stage_TriggerUnit unit = null;
            bool bFinish = false;
            for (int i = 0; i < StageTrigger.m_stageTrigger.Count; i++)
            {
                unit    = StageTrigger.m_stageTrigger[i];
                // bIsFinish is captured in StartScenarioTrigger; when it is true, units whose
                // trigger is ONWIN are neither listed nor listened for.
                bFinish = bIsFinish;
                //监听胜利，且已经胜利
                if (unit.trigger == (int) GameData.ScenarioTriggerType.ONWIN && bFinish) continue;
                m_listTriggerUnit.Add(StageTrigger.m_stageTrigger[i]);
                m_listTriggerType.Add((GameData.ScenarioTriggerType) StageTrigger.m_stageTrigger[i].nType);

                //剧情npc
                AddScenarioNpcList(StageTrigger.m_stageTrigger[i].nScenarioID);

                // Boss life units are indexed by monster id; a second unit with the same id is
                // logged as an error, and the first one is kept.
                if (StageTrigger.m_stageTrigger[i] is GameData.Trigger_BossLife trigger)
                {
                    //boss
                    if (!m_listHpUnit.ContainsKey(trigger.nMonsterID))
                        m_listHpUnit.Add(trigger.nMonsterID, trigger);
                    else
                        LSLog.LogError("same monster id in ScenarioTrigger:" + trigger.nMonsterID);
                }

                if (StageTrigger.m_stageTrigger[i] is GameData.Trigger_BossLifeLoop loopTrigger)
                {
                    //boss
                    if (!m_listHpUnit.ContainsKey(loopTrigger.nMonsterID))
                        m_listHpUnit.Add(loopTrigger.nMonsterID, loopTrigger);
                    else
                        LSLog.LogError("same monster id in ScenarioTrigger:" + loopTrigger.nMonsterID);
                }
            }

            // AddListener is called once per entry of m_listTriggerType, so two units of the same
            // type call it twice, while m_registerMsgList records the message once.
            for (int i = 0; i < m_listTriggerType.Count; i++)
            {
                DgMsgID tem = GetTriggerDgMsg(m_listTriggerType[i]);
                AddListener<object, object, DgMsgID>(tem, OnTrigger);
                if (!m_registerMsgList.Contains(tem))
                {
                    m_registerMsgList.Add(tem);
                }
            }
        }

        #region 剧情监听接口

        public void OnTrigger(object lParam, object wParam, DgMsgID msgID)
        {
            // Messages that arrive while inactive are dropped, not queued.
            if (!bIsActive) return;
            GameData.ScenarioTriggerType type = GetTriggerType(msgID);
            // The arg array always has length 2, lParam then wParam, so CheckActorType reads the
            // entity from wParam.
            CheckStageTrigger((int) type, new object[] {lParam, wParam});
        }

        #endregion

        public void StartScenarioTrigger(int nStageID, int nCopyID)
        {
            // Clears the per-stage lists but not delayTriggerUnits or m_registerMsgList, so units
            // already waiting on a delay stay queued.
            m_listTriggerType.Clear();
            m_listTriggerUnit.Clear();
            m_listHpUnit.Clear();
            m_listScenarioNpc.Clear();
            StageTrigger = Scedata.GetStageTrigger(nStageID);
            // A stage id with no trigger data leaves the lists empty and bIsActive unchanged.
            if (StageTrigger != null)
            {
                bIsFinish = game.GameModel.bCopyFinish;
                StageTrigger.Reset();
                RegisterMsg();
                bIsActive = true;
            }
        }

        public void StopScenarioTrigger()
        {
            //清除激活
            bIsActive = false;
        }

        public void CheckStageTrigger(int nType, object[] arg)
        {
            if (StageTrigger == null) return;
            for (int i = 0; i < m_listTriggerUnit.Count; i++)
            {
                GameData.Stage_TriggerUnit unit = m_listTriggerUnit[i];
                // At most one unit acts per message: the return below ends the scan at the first
                // unit whose type and actor filter match and whose CheckIsTrigger returns true.
                if (unit.nType == nType && CheckActorType(unit, arg))
                {
                    if (unit.CheckIsTrigger(arg))
                    {
                        // A delayed unit that fires again while it is already waiting fails this
                        // test and falls to the else branch, which starts its scenario at once.
                        // Otherwise input is switched off while the unit waits.
                        if (unit.nDelayTime > 0 && !delayTriggerUnits.Contains(unit))
                        {
                            game.EnableInputCommand = false;//延时期间，无法操作
                            game.ScenearioInputState = false;
                            delayTriggerUnits.Add(unit);
                        }
                        else
                        {
                            game.scenarioManager.OnStartScenario(unit.id, unit.nScenarioID, game.CurScene.SceneID);
                        }
                        return;
                    }
                }
            }
        }

        private bool CheckActorType(GameData.Stage_TriggerUnit unit, object[] arg)
        {
            // Only ONENTITYDEAD units filter by actor type; nType is compared with the enum
            // through GetHashCode.
            if (unit.nType != GameData.ScenarioTriggerType.ONENTITYDEAD.GetHashCode()) return true;
            // These pass: nActorType 0, null or one-element arguments, and a non-entity second
            // argument. Otherwise 1 requires a character, 2 requires a monster, and any other
            // value rejects. Example: nActorType 2 with a dead character gives false, and the unit
            // is skipped.
            if (unit.nActorType == 0) return true;
            if (arg == null || arg.Length == 1) return true;
            if (!(arg[1] is LSEntity)) return true;

            LSEntity entity = (LSEntity) arg[1];
            if (unit.nActorType == 1 && entity.IsCharacter) return true;
            if (unit.nActorType == 2 && entity.IsMonster) return true;
            return false;
        }

        /// <summary>
        /// 延时触发剧情
        /// </summary>
        private void CheckDelayTrigger()
        {
            if (delayTriggerUnits.Count == 0) return;
            // Walks backwards so RemoveAt does not shift entries not yet visited; each unit's own
            // CheckDelayTrigger decides when it is due.
            for (int i = delayTriggerUnits.Count - 1; i >= 0; i--)
            {
                if (delayTriggerUnits[i].CheckDelayTrigger())
                {
                    game.scenarioManager.OnStartScenario(delayTriggerUnits[i].id, delayTriggerUnits[i].nScenarioID, game.CurScene.SceneID);
                    delayTriggerUnits.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Unlike CheckStageTrigger, this ignores bIsActive and the actor filter and starts
        /// nothing; it only reports whether any unit of this type fires for arg.
        /// </summary>
        public bool CheckCopyLeaveTrigger(int nType, object[] arg)
        {
            for (int i = 0; i < m_listTriggerUnit.Count; i++)
            {
                GameData.Stage_TriggerUnit unit = m_listTriggerUnit[i];
                if (unit.nType == nType)
                {
                    if (unit.CheckIsTrigger(arg))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void ClearListeners()
        {
            // Removes each recorded message, then empties the record, so a later call does
            // nothing.
            for (int i = 0; i < m_registerMsgList.Count; i++)
            {
                RemoveListener<object, object, DgMsgID>(m_registerMsgList[i], OnTrigger);
            }

            m_registerMsgList.Clear();
        }

        public void RemoveScenarioTriggerListHpUnit(int nScenarioID)
        {
            if (m_listHpUnit == null) return;
            // Keys are gathered first and removed afterwards, because removing from a Dictionary
            // while its enumerator is live can invalidate the enumerator. Loop triggers stay, so
            // their monsters still count for IsScenarioMonster.
            List<long> listRemoveList = new List<long>();
            var keyValue = m_listHpUnit.GetEnumerator();
            while (keyValue.MoveNext())
            {
                if (keyValue.Current.Value.nScenarioID == nScenarioID && (!(keyValue.Current.Value is GameData.Trigger_BossLifeLoop)))
                {
                    listRemoveList.Add(keyValue.Current.Key);
                }
            }

            int nCount = listRemoveList.Count;
            for (int i = 0; i < nCount; i++)
            {
                m_listHpUnit.Remove(listRemoveList[i]);
            }

            listRemoveList.Clear();
            listRemoveList = null;
        }

        public bool IsScenarioNpc(int nNpcID)
        {
            // The int id is widened to long for the lookup.
            if (m_listScenarioNpc != null && m_listScenarioNpc.Contains(nNpcID))
                return true;

            return false;
        }

        /// <summary>
        /// Collects the ids of actor units with nActorType 3 from every step of the scenario,
        /// skipping duplicates; a missing scenario or step list adds nothing.
        /// </summary>
        private void AddScenarioNpcList(int nScenarioID)
        {
            GameData.ScenarioUnit unit = Scedata.GetScenarioUnit(nScenarioID);
            if (unit == null) return;
            if (unit.listStep != null)
            {
                int nStepCount = unit.listStep.Count;
                for (int i = 0; i < nStepCount; i++)
                {
                    List<GameData.ActorUnit> listActorUnit = unit.listStep[i].listActorUnit;
                    if (listActorUnit != null)
                    {
                        int            nUnitCount = listActorUnit.Count;
                        GameData.ActorUnit unit2;
                        for (int j = 0; j < nUnitCount; j++)
                        {
                            unit2 = listActorUnit[j];
                            if (unit2 != null && unit2.nActorType == 3)
                            {
                                if (!m_listScenarioNpc.Contains(unit2.nActorID))
                                    m_listScenarioNpc.Add(unit2.nActorID);
                            }
                        }
                    }
                }
            }
        }
    }
}
