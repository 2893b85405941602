/*
 * Gives a random buff to a character on the kill that brings its kill total to a configured count.
 * The two parameters are that count and a BuffDirector weight string. Kill notifications arrive
 * only while the game delegate is an LSDelegate_Moba. When the killer is the local player, a tip
 * built from the event's text template is also shown.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    class LSGameEvent_AccKillBuddysAddBuff : LSGameEvent
    {
        int accKillCounts;
        BuffDirector buffDirector;

        public LSGameEvent_AccKillBuddysAddBuff(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            // The event needs exactly two parameters. Any other count throws, and so does a
            // non-numeric kill count.
            if (events != null && events.Count == 2)
            {
                accKillCounts = int.Parse(events[0]);
                buffDirector = new BuffDirector(events[1], game);
                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if(mobaDelegate != null)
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
            if(buffDirector == null) return;

            // Exact equality means the buff is granted only on the kill whose total equals the
            // configured count, not on later kills. For example, with a count of 3, the third kill
            // grants it and the fourth does not.
            if (
                killer.IsCharacter &&
                dead.IsCharacter &&
                buddyAllkills == accKillCounts
                )
            {
                int buffId = buffDirector.GetRandomBuffID();
                // A buff ID of 0 means the draw landed past the total weight, so nothing is given.
                if (buffId>0)
                {
                    SBuffAddContext ctx = SBuffAddContext.New();
                    ctx.nBuffID = buffId;
                    ctx.nStartFrame = killer.EntityWorld.GetFrameIndex();
                    ctx.eTypeUse = eUseType.USE_SKILL;
                    ctx.addPath = new List<eSrcPath>();
                    ctx.addPath.Add(eSrcPath.DEFAULT);
                    ctx.triggerNetID = killer.BuddyID;
                    ctx.nBufferDamage = 0;
                    ctx.nOrgAllDamage = 0;
                    ctx.defaultOverlayCount = 0;
                    if (killer.BuffSystem != null)
                        killer.BuffSystem.AddBuff(ctx);

                    if (killer.IsLocalPlayer)
                    {
                        SceneDirInfoData data = DataLayer.Instance.sceneDirInfo;
                        Mobalanguage_GameEvent template = data.GetGameEventTips(eventType);
                        if (template != null)
                        {
                            string buffDes = DataLayer.Instance.buffTemplateData.GetBuffDes(buffId, 1);
                            // The template text is filled with the kill count and the buff
                            // description at level 1.
                            string desc = DataLayer.Instance.languageData.FormatLabel(template.desc, accKillCounts, buffDes);
                            var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                            if (mobaDelegate != null && mobaDelegate.OnShowMobaGameEventTips != null)
                            {
                                mobaDelegate.OnShowMobaGameEventTips(desc, template.voice, template.lastTime);
                            }
                        }
                    }
                }
            }
        }
    }
}
