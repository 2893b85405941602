/*
 * Makes a dead character drop the copy items it had used. The single parameter is a ';'-separated
 * list of the copy item IDs to track. When a use of a listed item succeeds, Carrier records it
 * under the user's BuddyID. When that character dies, each recorded item is spawned as a drop
 * entity at the death spot, and the record is cleared. Use events come from the base game
 * delegate, and death events only from an LSDelegate_Moba delegate.
 */
using AbstractVisual;
using GameData;
using System;
using System.Collections.Generic;
using Tableload;

namespace BattleLogic
{
    class LSGameEvent_BuddyDeadDropItem : LSGameEvent
    {
        private List<int> lstCarriedItemIDs = new List<int>();
        /// <summary>
        /// Holds the per-character list of used tracked items between a use and that character's
        /// death.
        /// </summary>
        private Carrier carrier = new Carrier();

        public LSGameEvent_BuddyDeadDropItem(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 1)
            {
                string[] ss = events[0].Split(';');
                for (int i = 0; i < ss.Length; i++)
                {
                    lstCarriedItemIDs.Add(int.Parse(ss[i]));
                }
                if (game.GameDelegate != null)
                {
                    game.GameDelegate.OnSomeOneUseCopyItemOk += OnSomeOneUseCopyItemOk;
                }
                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if (mobaDelegate != null)
                {
                    mobaDelegate.OnNtfBuddyBeKilled += OnNtfBuddyBeKilled;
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
            var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
            if (mobaDelegate != null)
            {
                mobaDelegate.OnNtfBuddyBeKilled -= OnNtfBuddyBeKilled;
            }
        }

        private void OnNtfBuddyBeKilled(LSEntity dead, LSEntity killer)
        {
            // A character with no recorded items returns null and nothing drops.
            List<int> carriedItems = carrier.GetCarriedCopyItems(dead.BuddyID);
            if(carriedItems != null)
            {
                for (int i = 0; i < carriedItems.Count; i++)
                {
                    int id = carriedItems[i];
                    // An ID with no copy-item table row is skipped but still counts as dropped,
                    // because the whole record is removed afterwards.
                    StrucCTblCopyItem ia = tablemgr.Instance.g_oTblCopyItem.Get(id);
                    if (ia != null)
                    {
                        BattleCopyItem bci = null;

                        // bci is passed by reference and read afterwards for the template ID of
                        // the drop entity.
                        CopyItemData.AddData<BattleCopyItem>(id, ref bci);

                        ObjInfo info = new ObjInfo();
                        info.vecPos = dead.Transform.Pos;
                        // Only the height is replaced, with the ground height under the death
                        // position, so the drop rests on the ground.
                        info.vecPos.y = game.GroundPickManager.CalculatePointHeight(ref info.vecPos);
                        info.nTemplateID = bci.m_nCopyItemID;
                        EntityTempData tempData = DataLayer.Instance.entityTempData;
                        EntityTplData tmpInfo3 = tempData.GetEntityTempByID(info.nTemplateID);
                        if (tmpInfo3 != null)
                        {
                            // The entity template is cast straight to DropedTplData, so a template
                            // of another type throws here.
                            DropedTplData de = (DropedTplData)tmpInfo3;
                            // Each drop gets a new object ID from the world's GUID maker, narrowed
                            // to int.
                            info.nObjID = (int)dead.EntityWorld.m_GuidMaker.GUID;
                            info.bScale = true;
                            info.vecScale = de.vecScale;
                            info.bRotation = true;
                            info.vecRotaion = de.vecRotat;
                            info.itemData = bci;
                            LSEntity msg3 = LSEntityFactory.CreateDropItemEntity(game.Main_EntityWorld, info, PredictCreateOption.Default);
                            LSTweenPosition TweenPosition = msg3.AddComponent<LSTweenPosition>(null);
                            game.AddEntity(msg3);
                            msg3.HudComp.SetUse(game.GameModel.IS_COPYITEM_HUDNAME_ACTIVE, false, false, null, false, false, false);
                        }
                    }
                }

                // Removing after the loop clears every recorded item for this character, including
                // any that did not spawn.
                carrier.Remove(dead.BuddyID);
            }
        }

        /// <summary>
        /// Only IDs in the tracked list are recorded. Using the same tracked item twice records it
        /// twice, so two copies drop.
        /// </summary>
        private void OnSomeOneUseCopyItemOk(LSEntity e, int copyItemId)
        {
            for(int i = 0; i < lstCarriedItemIDs.Count; i++)
            {
                if(lstCarriedItemIDs[i] == copyItemId)
                {
                    carrier.Add(e.BuddyID, copyItemId);
                    return;
                }
            }
        }


        private class Carrier
        {
            private Dictionary<long, List<int>> dictCarriers = new Dictionary<long, List<int>>();

            /// <summary>
            /// Appends to the character's existing list or starts a new one, and keeps duplicates.
            /// </summary>
            public void Add(long key, int value)
            {
                if (dictCarriers.ContainsKey(key))
                {
                    dictCarriers[key].Add(value);
                }
                else
                {
                    dictCarriers.Add(key, new List<int>() { value });
                }
            }

            public void Remove(long key)
            {
                dictCarriers.Remove(key);
            }

            /// <summary>
            /// Returns the live stored list, not a copy, or null when the character has no entry.
            /// </summary>
            public List<int> GetCarriedCopyItems(long buddyId)
            {
                List<int> items = null;
                dictCarriers.TryGetValue(buddyId, out items);
                return items;
            }
        }
    }
}
