/*
 * Gives a buff to a whole camp once that camp's cumulative buddy kill count reaches a configured
 * number. OnStart reads the threshold and a BuffDirector spec, then subscribes to
 * OnNtfTeamKillsInfo on the Moba delegate. When a notification's buddyAllKills equals the
 * threshold, the handler stops the event and asks the BuffDirector for a buff id. It adds that
 * buff to every player in the notified camp, and if the local entity belongs to that camp it shows
 * the tip.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// 团队累计击杀成就：在累计击杀xx敌方单位后可以使全队小伙伴获得额外加成
    /// </summary>
    internal class LSGameEvent_TeamAccKillBuddysAddBuff : LSGameEvent
    {
        /// <summary>
        /// 条件：击杀xx个敌方小伙伴
        /// </summary>
        int accKillCounts;
        /// <summary>
        /// Stays null until OnStart has parsed the parameters; while it is null the handler ignores
        /// notifications.
        /// </summary>
        BuffDirector buffDirector;

        public LSGameEvent_TeamAccKillBuddysAddBuff(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            // Parameter 0 is the kill threshold, read with int.Parse, and parameter 1 is the spec
            // string for BuffDirector; any other count throws.
            if (events != null && events.Count == 2)
            {
                accKillCounts = int.Parse(events[0]);
                buffDirector = new BuffDirector(events[1], game);

                // Only a LSDelegate_Moba exposes OnNtfTeamKillsInfo; with any other delegate type
                // the event is started but never fires.
                LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
                if (gameDelegate != null)
                {
                    gameDelegate.OnNtfTeamKillsInfo += OnNtfTeamKillsInfo;
                }
            }
            else
            {
                throw new Exception("3v3 gameevent " + eventType + " start error");
            }
        }

        protected override void OnStop()
        {
            LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
            if (gameDelegate != null)
            {
                gameDelegate.OnNtfTeamKillsInfo -= OnNtfTeamKillsInfo;
            }
        }

        void OnNtfTeamKillsInfo(int camp, int towerAllKills, int buddyAllKills)
        {
            if (buffDirector == null)
                return;

            // The test is equality, not "at least": with a threshold of 5, a notification
            // reporting 4 or 6 does nothing. No camp is filtered, so whichever camp first reports
            // exactly 5 gets the reward.
            if (accKillCounts == buddyAllKills)
            {
                // The event is stopped before the buff is chosen, so the reward is handed out
                // once, even if no valid buff id comes back.
                Stop();

                int buffId = buffDirector.GetRandomBuffID();
                // A non-positive id from the director means no buff is added and no tip is shown.
                if (buffId > 0)
                {
                    List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;
                    for (int i = 0; i < players.Count; i++)
                    {
                        if (players[i].Camp == camp)
                        {
                            // Each player gets a fresh context stamped with its own world's
                            // current frame and its own BuddyID as trigger, on the system source
                            // path with zeroed damage and overlay fields.
                            SBuffAddContext buffContext = SBuffAddContext.New();
                            buffContext.nBuffID = buffId;
                            buffContext.nStartFrame = players[i].EntityWorld.GetFrameIndex();
                            buffContext.eTypeUse = eUseType.eUseType_Skill;
                            buffContext.addPath = new List<eSrcPath>();
                            buffContext.addPath.Add(eSrcPath.eSrcPath_System);
                            buffContext.triggerNetID = players[i].BuddyID;
                            buffContext.nBufferDamage = 0;
                            buffContext.nOrgAllDamage = 0;
                            buffContext.defaultOverlayCount = 0;
                            if (players[i].BuffSystem != null)
                                players[i].BuffSystem.AddBuff(buffContext);
                        }
                    }
                    //贴游戏事件文本信息
                    LSEntity entitySelf = game.Main_EntityWorld.EntitySelf;
                    // The tip is shown only on clients whose own entity is in the rewarded camp.
                    // Its text gets the kill threshold and then the buff description.
                    if (entitySelf != null && entitySelf.Camp == camp)
                    {
                        SceneDirInfoData dirInfo = DataLayer.Instance.sceneDirInfo;
                        Mobalanguage_GameEvent gameEventTips = dirInfo.GetGameEventTips(eventType);
                        if (gameEventTips != null)
                        {
                            string effectDes = DataLayer.Instance.buffTemplateData.GetBuffDes(buffId, 1);
                            string text = DataLayer.Instance.languageData.FormatLabel(gameEventTips.desc, accKillCounts, effectDes);
                            LSDelegate_Moba gameDelegate = game.GameDelegate as LSDelegate_Moba;
                            if (gameDelegate != null && gameDelegate.OnShowMobaGameEventTips != null)
                            {
                                gameDelegate.OnShowMobaGameEventTips(text, gameEventTips.voice, gameEventTips.lastTime);
                            }
                        }
                    }
                }
            }
        }
    }
}
