/*
 * Shows a scene tip naming the player each time someone successfully uses a copy item whose id is
 * in a configured list. OnStart parses the ids and subscribes OnSomeOneUseCopyItemOk to the game
 * delegate, and OnStop unsubscribes it. Ids are never removed, so every use of a listed item shows
 * the tip again.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// 某个道具获取
    /// </summary>
    internal class LSGameEvent_UseDropCopyItem : LSGameEvent
    {
        List<int> lstItemIds = new List<int>();

        public LSGameEvent_UseDropCopyItem(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            // The single parameter is a semicolon-separated id list such as "7;9". Any other
            // parameter count throws, and a non-numeric entry makes int.Parse throw.
            if (events != null && events.Count == 1)
            {
                string[] items = events[0].Split(';');
                for (int i = 0; i < items.Length; i++)
                {
                    lstItemIds.Add(int.Parse(items[i]));
                }

                if (game.GameDelegate != null)
                {
                    game.GameDelegate.OnSomeOneUseCopyItemOk += OnSomeOneUseCopyItemOk;
                }
            }
            else
            {
                throw new Exception("3v3 gameevent " + eventType + " start error");
            }
        }

        protected override void OnStop()
        {
            if (game.GameDelegate != null)
            {
                game.GameDelegate.OnSomeOneUseCopyItemOk -= OnSomeOneUseCopyItemOk;
            }
        }

        void OnSomeOneUseCopyItemOk(LSEntity e, int copyItemId)
        {
            for (int i = 0; i < lstItemIds.Count; i++)
            {
                // Only the first matching id is handled. The tip text is the tip's desc formatted
                // with the user's PlayerName.
                if (lstItemIds[i] == copyItemId)
                {
                    SceneDirInfoData dirInfo = DataLayer.Instance.sceneDirInfo;
                    Mobalanguage_GameEvent gameEventTips = dirInfo.GetGameEventTips(eventType);
                    if (gameEventTips != null)
                    {
                        LSDelegate_Moba d = game.GameDelegate as LSDelegate_Moba;
                        if (d != null && d.OnShowMobaGameEventTips != null)
                        {
                            string text = DataLayer.Instance.languageData.FormatLabel(gameEventTips.desc, e.PlayerName);
                            d.OnShowMobaGameEventTips(text, gameEventTips.voice, gameEventTips.lastTime);
                        }
                    }
                    break;
                }
            }
        }
    }
}
