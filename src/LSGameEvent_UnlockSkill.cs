/*
 * Locks selected skills for every camp and unlocks them as that camp's buddy kills add up. OnStart
 * parses two parallel lists of skill sorts and unlock conditions. It builds one
 * TeamUnlockSkillInfo per camp holding one UnlockSkillUnit per pair, then sets IsLocked on each
 * player's matching skills while the unit is still locked. OnNtfTeamKillsInfo passes the camp's
 * buddy kill total to its locked units and clears IsLocked on that camp's players for any unit
 * that reports unlocked. OnStop unsubscribes and clears the per-camp data.
 */
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// 团队击杀数解锁技能
    /// </summary>
    internal class LSGameEvent_UnlockSkill : LSGameEvent
    {
        /// <summary>
        /// key=camp
        /// </summary>
        Dictionary<int, TeamUnlockSkillInfo> dictTeamUnlockSkillInfos = new Dictionary<int, TeamUnlockSkillInfo>();

        public LSGameEvent_UnlockSkill(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// Must run after the players exist, because the per-camp data and the initial locks are
        /// built only from players present at this point.
        /// </summary>
        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 2)
            {
                string[] strSkillSorts = events[0].Split(';');//技能类型索引
                string[] strUnlockConditions = events[1].Split(';');//技能解锁条件
                // The lists pair up by position: "1;2" with "3;5" gives sort 1 with condition 3
                // and sort 2 with condition 5, while "1;2" with "3" throws.
                if (strSkillSorts.Length != strUnlockConditions.Length)
                {
                    throw new Exception("unlock_skill skillsorts not equal unlockConditions");
                }
                //初始化团队解锁技能
                List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;
                for (int i = 0; i < players.Count; i++)
                {
                    LSEntity e = players[i];
                    TeamUnlockSkillInfo teamInfo;
                    // Units are created for a camp only when its first player is met; later
                    // players of that camp reuse the same units, so the camp shares progress.
                    if (!dictTeamUnlockSkillInfos.ContainsKey(e.Camp))
                    {
                        dictTeamUnlockSkillInfos.Add(e.Camp, new TeamUnlockSkillInfo());
                        for (int c = 0; c < strSkillSorts.Length; c++)
                        {
                            UnlockSkillUnit uniSkill = new UnlockSkillUnit(game, int.Parse(strSkillSorts[c]), int.Parse(strUnlockConditions[c]));
                            dictTeamUnlockSkillInfos[e.Camp].AddUnlocSkillUnit(uniSkill);
                        }
                    }
                    teamInfo = dictTeamUnlockSkillInfos[e.Camp];
                    List<UnlockSkillUnit> curUnlockedSkillUnits = teamInfo.GetCurSkillUnits();//获取该阵营所有解锁相关的技能
                    for (int a = 0; a < curUnlockedSkillUnits.Count; a++)
                    {
                        UnlockSkillUnit uniSkill = curUnlockedSkillUnits[a];
                        if (uniSkill.IsLocked())
                        {
                            // A player with no skill of that sort gets null here and is skipped.
                            LSBaseSkill lockedSkill = e.LsSkill.GetSkillBySort(uniSkill.GetLockSkillSort());
                            if (lockedSkill != null)
                            {
                                lockedSkill.IsLocked = true; //锁技能
                            }
                        }
                    }
                }
                //绑定事件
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
            //释放资源
            foreach (var item in dictTeamUnlockSkillInfos)
            {
                // Each camp's info is cleared before the dictionary is emptied, so no units stay
                // referenced after the event stops.
                item.Value.Clear();
            }
            dictTeamUnlockSkillInfos.Clear();
        }

        void OnNtfTeamKillsInfo(int camp, int towerAllKills, int buddyAllKills)
        {
            // A camp that had no players at start has no entry, and its notifications are ignored.
            if (dictTeamUnlockSkillInfos.ContainsKey(camp))
            {
                TeamUnlockSkillInfo teamInfo = dictTeamUnlockSkillInfos[camp];
                List<UnlockSkillUnit> skillUnits = teamInfo.GetCurSkillUnits();
                for (int i = 0; i < skillUnits.Count; i++)
                {
                    UnlockSkillUnit uniSkill = skillUnits[i];
                    if (uniSkill.IsLocked())
                    {
                        // The camp's whole buddyAllKills total is passed each time; how that total
                        // is compared with the unlock condition is up to UnlockSkillUnit.
                        uniSkill.AccCounts(buddyAllKills); //解锁相关
                    }
                    // This is checked again after AccCounts, so a unit unlocked by this same
                    // notification takes effect right away. Units unlocked earlier also pass, so
                    // IsLocked = false is set again on every notification for that camp.
                    if (!uniSkill.IsLocked())
                    {
                        List<LSEntity> players = game.Main_EntityWorld.EntityCollection.Player;
                        for (int j = 0; j < players.Count; j++)
                        {
                            LSEntity e = players[j];
                            if (e.Camp == camp)
                            {
                                LSBaseSkill lockedSkill = e.LsSkill.GetSkillBySort(uniSkill.GetLockSkillSort());
                                if (lockedSkill != null)
                                {
                                    lockedSkill.IsLocked = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
