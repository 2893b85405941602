/*
 * Builds a scene's game events from level data and drives them for the fight. Active creates one
 * event per row through LSGameEventFactory, keyed by the row's first entry, and starts each one.
 * It then registers for the fight start and fight over messages. UpdateLockstep updates the events
 * only between those two messages, and Deactive stops every event.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    internal class LSMobaGameEventsManager : LSBase
    {
        List<LSGameEvent> lstGameEvents = new List<LSGameEvent>();
        bool isStartUpdateEvents = false;

        public LSMobaGameEventsManager(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// 激活并根据关卡格式数据管理场景领域事件
        /// </summary>
        public void Active(List<List<string>> gameEvents)
        {
            if (gameEvents != null)
            {
                for (int i = 0; i < gameEvents.Count; i++)
                {
                    // Null or empty rows are skipped, and so are rows whose type the factory
                    // returns null for; neither causes an error.
                    if (gameEvents[i] != null && gameEvents[i].Count > 0)
                    {
                        LSGameEvent gameEvent = LSGameEventFactory.CreateGameEvent(game, gameEvents[i][0]);
                        if (gameEvent != null)
                        {
                            lstGameEvents.Add(gameEvent);
                            // Start receives the whole row, including entry 0 that chose the type.
                            gameEvent.Start(gameEvents[i]);
                        }
                    }
                }
            }
            //战斗开始事件
            RegisterMsg(eMsgID.eMsg_GS_NTF_Moba_FIGHT_START, OnFightStart);
            //战斗结束事件
            RegisterMsg(eMsgID.eMsg_GS_NTF_Moba_FIGHT_OVER, OnFightOver);
        }

        /// <summary>
        /// 释放场景领域事件
        /// </summary>
        public void Deactive()
        {
            // Events are stopped but the list is kept.
            for (int i = 0; i < lstGameEvents.Count; i++)
            {
                lstGameEvents[i].Stop();
            }
        }

        /// <summary>
        /// 帧逻辑刷新
        /// </summary>
        public void UpdateLockstep()
        {
            // Set by OnFightStart and cleared by OnFightOver, so events are not updated before the
            // fight starts or after it ends.
            if (isStartUpdateEvents)
            {
                for (int i = 0; i < lstGameEvents.Count; i++)
                {
                    lstGameEvents[i].Update();
                }
            }
        }

        public void OnFightStart()
        {
            isStartUpdateEvents = true;
            SetDoEventReturnFlag(false);
        }

        void OnFightOver()
        {
            isStartUpdateEvents = false;
            SetDoEventReturnFlag(false);
        }
    }
}
