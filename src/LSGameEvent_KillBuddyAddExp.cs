/*
 * Gives experience for character kills to the killer and to recent enemy attackers of the dead
 * character. The single parameter is the assist window in seconds. While the event runs, every hit
 * on a player records or refreshes the attacker under the victim's BuddyID with a frame countdown.
 * OnUpdate ticks these countdowns and removes expired attackers. When a kill is reported, the dead
 * character's level sets the experience amount, the killer gets it, and every assister still in
 * the window gets the same amount.
 */
using GameData;
using System;
using System.Collections.Generic;
using Tableload;

namespace BattleLogic
{
    class LSGameEvent_KillBuddyAddExp : LSGameEvent
    {
        private int assist_vaild_time = 0;

        /// <summary>
        /// Keyed by the victim's BuddyID. Each list holds the attackers whose assist window is
        /// still running. Empty lists stay in the dictionary after their entries expire.
        /// </summary>
        private Dictionary<long, List<Assists>> dictAssists = new Dictionary<long, List<Assists>>();

        /// <summary>
        /// One attacker's entry for a victim, with a countdown in update ticks. Destorying turns
        /// true on the tick the countdown reaches zero.
        /// </summary>
        internal sealed class Assists
        {
            public long buddyGuid;

            public bool Destorying
            {
                get
                {
                    return destorying;
                }
            }

            private int elapseTime = 0;
            private bool destorying = false;

            public Assists(long buddyGuid, int assist_vaild_time)
            {
                this.buddyGuid = buddyGuid;
                this.elapseTime = assist_vaild_time;
                this.destorying = false;
            }

            public void OverwriteTime(int time)
            {
                this.elapseTime = time;
            }

            /// <summary>
            /// A countdown that starts at zero is never decremented, so with an assist window of 0
            /// entries never expire.
            /// </summary>
            public void UpdateLockstep()
            {
                if(elapseTime > 0)
                {
                    elapseTime--;
                    if(elapseTime <= 0)
                    {
                        elapseTime = 0;
                        destorying = true;
                    }
                }
            }
        }
        public LSGameEvent_KillBuddyAddExp(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 1)
            {
                assist_vaild_time = int.Parse(events[0]) * LSDefine.LS_FRAME_RATE;

                // Hurt handlers go only on the players present at start.
                var players = game.Main_EntityWorld.EntityCollection.Player;
                for(int i = 0; i < players.Count; i++)
                {
                    // Attribute is dereferenced without a null check, so every player must have
                    // one here.
                    players[i].Attribute.OnEntityHurt += OnEntityHurt;
                }

                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if(mobaDelegate != null)
                {
                    mobaDelegate.OnNtfBuddyBeKilled += OnBuddyBeKilled;
                }
            }
            else
            {
                throw new Exception("3v3 gameevent " + eventType + " start error");
            }

        }

        protected override void OnStop()
        {
            var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
            if (mobaDelegate != null)
            {
                mobaDelegate.OnNtfBuddyBeKilled -= OnBuddyBeKilled;
            }

            // Unsubscribes from the players present at stop time, which the handler removal
            // expects to be the same players.
            var players = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; i++)
            {
                players[i].Attribute.OnEntityHurt -= OnEntityHurt;
            }
        }

        /// <summary>
        /// A scratch list reused on every update, so entries can be removed after each list is
        /// walked instead of while walking it.
        /// </summary>
        private List<Assists> assistsListToRemove = new List<Assists>();
        protected override void OnUpdate()
        {
            base.OnUpdate();

            UpdateAssists();
        }

        void UpdateAssists()
        {
            var e = dictAssists.GetEnumerator();
            while (e.MoveNext())
            {
                var assists = e.Current.Value;
                if(assists != null)
                {
                    for (int i = 0; i < assists.Count; i++)
                    {
                        var a = assists[i];
                        // Each entry ticks once per update, and any entry that has just expired is
                        // collected for removal.
                        a.UpdateLockstep();
                        if (a.Destorying)
                        {
                            assistsListToRemove.Add(a);
                        }
                    }
                    for (int i = 0; i < assistsListToRemove.Count; i++)
                    {
                        assists.Remove(assistsListToRemove[i]);
                    }
                    assistsListToRemove.Clear();
                }
            }
            e.Dispose(); 
        }
        void OnBuddyBeKilled(LSEntity dead, LSEntity killer)
        {
            if (dead == null || killer == null) return;
            if (dead.MobaUpgradeAttr == null) return;
            // The experience comes from the dead character's level row. For example, if that row
            // gives 100, the killer gets 100 and each assister gets 100 as well.
            StrucCTblMoba3v3EntityExp dead_info = tablemgr.Instance.g_oTblMoba3v3EntityExp.Get(dead.MobaUpgradeAttr.Level);
            if (dead_info == null) return;
            int exp = dead_info.m_nexp;
            if (killer.IsCharacter)//击杀者加经验
            {
                if (killer.MobaUpgradeAttr != null)
                    killer.MobaUpgradeAttr.ModifyExp(exp);
            }

            // The dead character's assist list is not cleared here, so its entries keep counting
            // down and expire on their own.
            if (dictAssists.ContainsKey(dead.BuddyID))
            {
                //助攻者加经验
                var assists = dictAssists[dead.BuddyID];
                if(assists != null)
                {
                    for (int i = 0; i < assists.Count; i++)
                    {
                        var players = game.Main_EntityWorld.EntityCollection.Player;

                        for (int k = 0; k < players.Count; k++)
                        {
                            LSEntity e = players[k];
                            if (e.Camp == dead.Camp)//如果不是对方就继续
                                continue;

                            if (!e.Attribute.IsAlive)
                                continue;

                            // The killer already got experience above, so it is skipped here and
                            // never paid twice.
                            if (e.BuddyID == killer.BuddyID)
                                continue;

                            if (e.BuddyID ==  assists[i].buddyGuid)
                            {
                                if (e.MobaUpgradeAttr != null)
                                {
                                    e.MobaUpgradeAttr.ModifyExp(exp);
                                }
                                
                            }
                        }
                    }
                }
                
            }
        }

        void OnEntityHurt(long buddyID,long attacker_buddyID)
        {
            // An attacker ID of 0 is ignored, so hits with no attacking player never count as
            // assists.
            if (attacker_buddyID == 0)
                return;
            if (dictAssists.ContainsKey(buddyID))
            {
                //已经添加过的加时间
                bool find = false;
                List<Assists> lst = dictAssists[buddyID];
                for (int i = 0; i < lst.Count; i++)
                {
                    if(lst[i].buddyGuid == attacker_buddyID)
                    {
                        // A repeat hit by the same attacker resets its countdown to the full
                        // window instead of adding a second entry.
                        lst[i].OverwriteTime(assist_vaild_time);
                        find = true;
                        break;
                    }
                }

                if (!find)
                {
                    dictAssists[buddyID].Add(new Assists(attacker_buddyID, assist_vaild_time));
                }
            }
            else
            {
                List<Assists> lstAssists = new List<Assists>();
                lstAssists.Add(new Assists(attacker_buddyID, assist_vaild_time));
                dictAssists.Add(buddyID, lstAssists);
            }
        }
    }
}
