/*
 * Gives a buff to a whole camp once that camp's tower kill total reaches a configured number.
 * OnStart reads the threshold and a BuffDirector spec, then subscribes to the Moba delegate's
 * OnNtfTeamKillsInfo. When towerAllKills equals the threshold, the handler stops the event, picks
 * one buff id from the director and adds it to every player in that camp. If the local entity is
 * in that camp, it also shows the tip.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// 团队击杀炮塔成就：在击杀xx敌方炮塔后可以使全队小伙伴获得额外加成
    /// </summary>
    internal class LSGameEvent_TeamKillTurretAddBuff : LSGameEvent
    {
        /// <summary>
        /// 条件：击杀xx个敌方炮塔
        /// </summary>
        int accTowerKills;
        /// <summary>
        /// Null until OnStart succeeds; the handler returns early while it is null.
        /// </summary>
        BuffDirector buffDirector;

        public LSGameEvent_TeamKillTurretAddBuff(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            // Parameter 0 is the tower-kill threshold and parameter 1 the BuffDirector spec; any
            // other count throws.
            if (events != null && events.Count == 2)
            {
                accTowerKills = int.Parse(events[0]);
                buffDirector = new BuffDirector(events[1], game);

                // OnNtfTeamKillsInfo exists only on LSDelegate_Moba, so with another delegate type
                // the event never triggers.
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
            // This is an exact match: with a threshold of 2, a notification reporting 2 towers
            // fires, while one reporting 1 or 3 does not. The notified camp is whichever camp the
            // message reports.
            if (towerAllKills == accTowerKills)
            {
                // Stopping first makes the reward a one-off, even when GetRandomBuffID yields no
                // usable id.
                Stop();

                int buffId = buffDirector.GetRandomBuffID();
                // Ids of 0 or below mean no buff and no tip.
                if (buffId>0)
                {
                    List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;
                    for (int i = 0; i < players.Count; i++)
                    {
                        if (players[i].Camp == camp)
                        {
                            // One context per player in the camp, with that player's current frame
                            // as start frame, its BuddyID as trigger, the system source path and
                            // zeroed damage and overlay values.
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
                    // Only the rewarded camp's own client shows the tip. Unlike the buddy-kill
                    // event, the text is formatted with the buff description alone.
                    if (entitySelf != null && entitySelf.Camp == camp)
                    {
                        SceneDirInfoData dirInfo = DataLayer.Instance.sceneDirInfo;
                        Mobalanguage_GameEvent gameEventTips = dirInfo.GetGameEventTips(eventType);
                        if (gameEventTips != null)
                        {
                            string effectDes = DataLayer.Instance.buffTemplateData.GetBuffDes(buffId, 1);
                            string text = DataLayer.Instance.languageData.FormatLabel(gameEventTips.desc, effectDes);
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
