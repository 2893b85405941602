/*
 * Holds the game events of the current stage and advances them on each lock-step tick. When a
 * scene switch sync finishes, the stage's rows in the game event table become GameEvent objects,
 * keyed by hash code. UpdateLockstep then checks every open event for timeout and completion.
 * Other code feeds data to events by type through UpdateEventData and reads their state by event
 * id.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;
using protocol;
using Tableload;


namespace BattleLogic
{
    public class LSGameEventManager : LSBase 
    {
        /// <summary>
        /// The key is the event's GetHashCode, which AddGameEvent returns and RemoveGameEvent
        /// takes.
        /// </summary>
        private Dictionary<int, GameEvent> m_GameEventDict;

        public LSGameEventManager(LSGame game)
            : base(game)
        {
            m_GameEventDict = new Dictionary<int, GameEvent>();
            AddListener();
        }

        public void UpdateLockstep()
        {
            CheckGameEvent();
        }

        public void Destory()
        {
            RemoveListener();
            m_GameEventDict.Clear();
        }

        #region 场景加载初始化相关

        public void OnSceneSwithSyncFinish()
        {
            // Without a current scene, no stage events are loaded.
            if (game.CurScene == null)
            {
                return;
            }
            int stageId = game.CurScene.SceneID;
            CheckStageEvent(stageId);
        }

        #endregion region


        #region 事件相关操作
        private void CheckGameEvent()
        {
            foreach(var gameEvent in m_GameEventDict.Values)
            {
                // Completed and failed events are skipped. The timeout and completion checks both
                // run in one pass, so an event can be failed and completed on the same tick.
                if (gameEvent.isComplete)
                {
                    continue;
                }
                if (gameEvent.isFailure)
                {
                    continue;
                }
                if (gameEvent.CheckOutTime(game))
                {
                    gameEvent.EventFailure(game);
                }
                if (gameEvent.CheckCondition())
                {
                    gameEvent.EventComplete(game);
                }
            }
        }

        private void CheckStageEvent(int stageId)
        {
          // Table rows for the stage id; null means the stage has no events.
          var eventList= tablemgr.Instance.g_oTblGameEvent.Get(stageId);
          if (eventList != null)
          {
              foreach (var eventData in eventList)
              {
                  GameEvent gameEvent = CreateGameEvent(eventData);
                  // Rows of any type other than BrokenComplete and PitActive produce null and are
                  // dropped.
                  if (gameEvent != null)
                  {
                      // InitData runs before the event is registered, so the event is set up
                      // before the first tick checks it.
                      gameEvent.InitData();
                      AddGameEvent(gameEvent);
                  }
              }
          }
        }

        private GameEvent CreateGameEvent(StrucCTblGameEvent gameEventData)
        {
            GameEvent gameEvent=null;
            switch ((GameEventType) gameEventData.m_nEventType)
            {
                case GameEventType.BrokenComplete:
                    gameEvent = new GameEvent_BrokenComplete(gameEventData);
                    break;
                case GameEventType.PitActive:
                    gameEvent = new GameEvent_PitComplete(gameEventData);
                    break;
            }
            return gameEvent;
        }

        public int AddGameEvent(GameEvent gameEvent)
        {
            int hashCode = gameEvent.GetHashCode();
            // The indexer overwrites an entry with the same key instead of throwing.
            m_GameEventDict[hashCode] = gameEvent;
            return hashCode;
        }

        public void RemoveGameEvent(int hashCode)
        {
            // Unknown hash codes are ignored.
            if (m_GameEventDict.ContainsKey(hashCode))
            {
                m_GameEventDict.Remove(hashCode);
            }
        }

        /// <summary>
        /// Every open or closed event of the given type receives the data (the arguments as one
        /// object[]), not just one.
        /// </summary>
        public void UpdateEventData(GameEventType type, params object[] data)
        {
            foreach (var gameEvent in m_GameEventDict.Values)
            {
                if (gameEvent.eventType == type)
                {
                    gameEvent.UpdateParam(data);
                }
            }
        }

        public bool CheckEventComplete(int eventId)
        {
            // Returns the state of the first event found with this id; with duplicate ids, which
            // one is found depends on dictionary order.
            foreach (var gameEvent in m_GameEventDict.Values)
            {
                if (gameEvent.eventID == eventId)
                {
                    return gameEvent.isComplete;
                }
            }
            // Returns false both for a missing id and for an incomplete event.
            return false;
        }

        public bool CheckEventFailure(int eventId)
        {
            foreach (var gameEvent in m_GameEventDict.Values)
            {
                if (gameEvent.eventID == eventId)
                {
                    return gameEvent.isFailure;
                }
            }
            // A missing id reads as not failed.
            return false;
        }

        /// <summary>
        /// 根据事件ID获取事件
        /// </summary>
        public GameEvent GetGameEvent(int eventId)
        {
            foreach (var gameEvent in m_GameEventDict.Values)
            {
                if (gameEvent.eventID == eventId)
                {
                    return gameEvent;
                }
            }
            // Returns null when no event has the id.
            return null;
        }
        #endregion


        #region 监听事件
        private void AddListener()
        {

        }

        private void RemoveListener()
        {
            
        }
        #endregion 
    }
}
