/*
 * Gives the killer every listed buff whenever one character kills another. The single parameter is
 * a ';'-separated list of buff IDs. Kill notifications arrive only while the game delegate is an
 * LSDelegate_Moba.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    class LSGameEvent_KillbuddyAddBuff : LSGameEvent
    {
        private List<int> lstBuffs = new List<int>();
        public LSGameEvent_KillbuddyAddBuff(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 1)
            {
                // An empty or non-numeric segment makes int.Parse throw, which stops the event
                // from starting.
                string[] ss = events[0].Split(';');
                for (int i = 0; i < ss.Length; i++)
                {
                    lstBuffs.Add(int.Parse(ss[i]));
                }
                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if (mobaDelegate != null)
                {
                    mobaDelegate.OnNtfBuddyKillsInfo += OnNtfBuddyKillsInfo;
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
                mobaDelegate.OnNtfBuddyKillsInfo -= OnNtfBuddyKillsInfo;
            }

        }

        private void OnNtfBuddyKillsInfo(LSEntity killer, int buddyAllkills, LSEntity dead)
        {
            // The kill total is not used, so every character kill grants all the buffs, not just
            // milestone kills.
            if (
                    killer.IsCharacter &&
                    dead.IsCharacter 
                   
                    )
            {
                for (int i = 0; i < lstBuffs.Count; i++)
                {
                    SBuffAddContext ctx = SBuffAddContext.New();
                    ctx.nBuffID = lstBuffs[i];
                    ctx.nStartFrame = killer.EntityWorld.GetFrameIndex();
                    ctx.eTypeUse = eUseType.USE_SKILL;
                    ctx.addPath = new List<eSrcPath>();
                    ctx.addPath.Add(eSrcPath.DEFAULT);
                    // The killer is also the buff's trigger, and a killer without a BuffSystem
                    // gets nothing.
                    ctx.triggerNetID = killer.BuddyID;
                    ctx.nBufferDamage = 0;
                    ctx.nOrgAllDamage = 0;
                    ctx.defaultOverlayCount = 0;
                    if(killer.BuffSystem != null)
                        killer.BuffSystem.AddBuff(ctx);
                }
            }
        }
    }
}
