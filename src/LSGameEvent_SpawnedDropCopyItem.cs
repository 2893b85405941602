/*
 * Shows a scene tip the first time a dropped copy item with one of the configured ids is spawned.
 * OnStart parses the id list and subscribes OnSpawnedDropedItem to the game delegate, and OnStop
 * unsubscribes it. When a listed id spawns, the handler looks up the tip for this event type,
 * builds the text from the copy item's buff description and sends it to OnShowMobaGameEventTips.
 * It then drops that id from the list.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// 某个道具发现
    /// </summary>
    internal class LSGameEvent_SpawnedDropCopyItem : LSGameEvent
    {
        List<int> lstItemIds = new List<int>();

        public LSGameEvent_SpawnedDropCopyItem(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            // The single parameter is a semicolon-separated id list: "101;205" becomes [101, 205].
            // Any other parameter count throws, and int.Parse throws on a non-numeric or empty
            // entry, such as the one a trailing ';' leaves.
            if (events != null && events.Count == 1)
            {
                string[] items = events[0].Split(';');
                for (int i = 0; i < items.Length; i++)
                {
                    lstItemIds.Add(int.Parse(items[i]));
                }

                if (game.GameDelegate != null)
                {
                    // With no GameDelegate the ids are parsed but nothing is subscribed, so the
                    // event never reacts; OnStop makes the same null check.
                    game.GameDelegate.OnSpawnedDropedItem += OnSpawnedDropedItem;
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
                game.GameDelegate.OnSpawnedDropedItem -= OnSpawnedDropedItem;
            }
        }

        void OnSpawnedDropedItem(int itemId)
        {
            for (int i = 0; i < lstItemIds.Count; i++)
            {
                // Only the first matching entry is handled; the break ends the search whether or
                // not a tip was shown.
                if (lstItemIds[i] == itemId)
                {
                    SceneDirInfoData dirInfo = DataLayer.Instance.sceneDirInfo;
                    Mobalanguage_GameEvent gameEventTips = dirInfo.GetGameEventTips(eventType);
                    if (gameEventTips != null)
                    {
                        LSDelegate_Moba d = game.GameDelegate as LSDelegate_Moba;
                        if (d != null && d.OnShowMobaGameEventTips != null)
                        {
                            Tableload.StrucCTblCopyItem copyItem = Tableload.tablemgr.Instance.g_oTblCopyItem.Get(itemId);
                            if (copyItem != null)
                            {
                                // m_nUseValue from the copy-item table row is passed to GetBuffDes
                                // with 1, and the result fills the tip's desc format.
                                string effectDes = DataLayer.Instance.buffTemplateData.GetBuffDes(copyItem.m_nUseValue, 1);
                                string text = DataLayer.Instance.languageData.FormatLabel(gameEventTips.desc, effectDes);
                                d.OnShowMobaGameEventTips(text, gameEventTips.voice, gameEventTips.lastTime);
                            }
                            // Removing the id means later spawns of that item show nothing. The id
                            // is removed even when the table row is missing, but it is kept when
                            // there is no tip config or no tip delegate, so a later spawn tries
                            // again.
                            lstItemIds.RemoveAt(i);
                        }
                    }
                    break;
                }
            }
        }

    }
}
