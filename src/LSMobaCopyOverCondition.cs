/*
 * Decides how a MOBA-style match ends and keeps its kill statistics. The constructor builds a
 * MobaAllTeamRecord from the battle seed. It also builds one Room per scene listed for the copy,
 * holding each camp's tower net IDs, and parses the extra win and lose conditions from the copy
 * table. It then subscribes to the time-over, pit-kill, player-death and monster-death messages.
 * Every death goes through MobaAllTeamRecord.OnBuddyKilled, which updates per-camp counters and
 * pushes notifications through the game's LSDelegate_Moba. The match ends when a TargetMonster
 * condition is met after a pit falls, or on time-over through CalculateWinner; both paths score
 * the players and store the logs before calling game.GameOver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameData;
using libLockstep;
using protocol;

namespace BattleLogic
{
    class LSMobaCopyOverCondition : LSCopyOverCondition
    {
        /// <summary>
        /// Display data for one player, copied into the end-of-match log: the nickname and the
        /// template ID of that player's first hero.
        /// </summary>
        class PlayerInfo
        {
            public string name;
            public int    templateid;

            public PlayerInfo(string name, int templateid)
            {
                this.name = name;
                this.templateid = templateid;
            }
        }

        /// <summary>
        /// Running statistics for one camp, keyed by player GUID. Team-wide totals sit beside
        /// per-player dictionaries. dictBuddyAccKills holds each player's current kill streak,
        /// which a death resets. dictGodlikes counts how often a streak reached exactly the
        /// pentakill value.
        /// </summary>
        class TeamKills
        {
            /// <summary>
            /// Characters and monsters killed by this camp, whoever on the camp landed the blow.
            /// </summary>
            public int teamAllKills = 0;
            /// <summary>
            /// Pits destroyed by this camp, including by non-character killers; the per-player
            /// dictTowerKills only counts character killers.
            /// </summary>
            public int towerAllKills = 0;
            public Dictionary<long, int> dictTowerKills = new Dictionary<long, int>();

            /// <summary>
            /// Character kills made by this camp's characters; with buddyAllDeads (this camp's
            /// character deaths) it forms the kills-minus-deaths tiebreak in CalculateWinner.
            /// </summary>
            public int buddyAllKills = 0;
            public Dictionary<long, int> dictbuddyKills = new Dictionary<long, int>();

            public int buddyAllDeads = 0;
            public Dictionary<long, int> dictBuddyDeads = new Dictionary<long, int>();

            public Dictionary<long, int> dictGodlikes = new Dictionary<long, int>();
            public Dictionary<long, int> dictBuddyAccKills = new Dictionary<long, int>();
            /// <summary>
            /// Seeded with 0 per player by the MobaAllTeamRecord constructor; after Calculate the
            /// entries are rebuilt in descending score order.
            /// </summary>
            public Dictionary<long, float> dictPlayerScores = new Dictionary<long, float>();
            public Dictionary<long, PlayerInfo> dictPlayerInfo = new Dictionary<long, PlayerInfo>();

            /// <summary>
            /// Records one death of e and ends its streak. The reset only happens when a streak
            /// entry exists; a player who never killed has none, and GetBuddyAccKills reports 0 in
            /// both cases.
            /// </summary>
            public void DeadCount(LSEntity e)
            {
                buddyAllDeads++;
                if (dictBuddyDeads.ContainsKey(e.PlayerGUID))
                {
                    dictBuddyDeads[e.PlayerGUID]++;
                }
                else
                {
                    dictBuddyDeads[e.PlayerGUID] = 1;
                }

                if (dictBuddyAccKills.ContainsKey(e.PlayerGUID))
                {
                    dictBuddyAccKills[e.PlayerGUID] = 0;
                }
            }

            /// <summary>
            /// Counts a character kill for killer and extends its streak. The godlike counter rises
            /// only when the streak hits exactly pentakill (5): a sixth or seventh kill in the same
            /// streak adds nothing, so only a death followed by five fresh kills counts again.
            /// </summary>
            public void KillBuddyCount(LSEntity killer)
            {
                buddyAllKills++;
                if (dictbuddyKills.ContainsKey(killer.PlayerGUID))
                {
                    dictbuddyKills[killer.PlayerGUID]++;
                }
                else
                {
                    dictbuddyKills[killer.PlayerGUID] = 1;
                }

                if (dictBuddyAccKills.ContainsKey(killer.PlayerGUID))
                {
                    dictBuddyAccKills[killer.PlayerGUID]++;
                }
                else
                {
                    dictBuddyAccKills[killer.PlayerGUID] = 1;
                }

                if (dictBuddyAccKills[killer.PlayerGUID] == (int) GodLike.pentakill)
                {
                    if (dictGodlikes.ContainsKey(killer.PlayerGUID))
                        dictGodlikes[killer.PlayerGUID]++;
                    else
                        dictGodlikes[killer.PlayerGUID] = 1;
                }
            }

            /// <summary>
            /// Per-player tower count only; the team total towerAllKills is raised by the caller.
            /// </summary>
            public void killTowerCount(LSEntity killer)
            {
                if (dictTowerKills.ContainsKey(killer.PlayerGUID))
                {
                    dictTowerKills[killer.PlayerGUID]++;
                }
                else
                {
                    dictTowerKills[killer.PlayerGUID] = 1;
                }
            }

            /// <summary>
            /// Scores every player in dictPlayerInfo from kills, deaths and tower kills using the
            /// MVP grade config, then rebuilds dictPlayerScores in descending order. If the config
            /// is missing, the error is logged and the scores stay as they were (0 from
            /// construction) in seed order.
            /// </summary>
            public void Calculate()
            {
                Moba_mvp_grade grade = DataLayer.Instance.gameConfigData.GetMobaMVPGrade();
                if (grade != null)
                {
                    foreach (var r in dictPlayerInfo.Keys)
                    {
                        int killCount = 0;
                        // TryGetValue leaves 0 for a GUID with no entry, so a player without
                        // records gets only the base score from the terms below.
                        dictbuddyKills.TryGetValue(r, out killCount);

                        int deadCount = 0;
                        dictBuddyDeads.TryGetValue(r, out deadCount);

                        int towerkill = 0;
                        dictTowerKills.TryGetValue(r, out towerkill);

                        // A player with no deaths is divided by dead_base_ratio instead of 0. The
                        // conditional takes the type of its operands, so killCount is divided as
                        // integers when dead_base_ratio is integral: 5 kills over 2 deaths then
                        // gives 2, not 2.5.
                        float score = grade.base_score + killCount / (deadCount == 0 ? grade.dead_base_ratio : deadCount) * grade.kd_ratio + towerkill * grade.destoryTower_ratio;
                        // Keeps one decimal by truncating, not rounding: 7.38 becomes 73.8,
                        // truncated to 73, then 7.3; negative scores truncate toward zero, so
                        // -1.25 becomes -1.2.
                        score = (float) Math.Truncate(score * 10) / 10;
                        dictPlayerScores[r] = score;
                    }

                    // MobaAllTeamRecord.Calculate takes First() of this dictionary as the camp's
                    // MVP, so it depends on the rebuilt dictionary enumerating in the order the
                    // sorted entries were added; OrderByDescending is stable, so tied players keep
                    // their earlier order.
                    dictPlayerScores = dictPlayerScores.OrderByDescending(r => r.Value).ToDictionary(r => r.Key, r => r.Value);
                }
                else
                {
                    LSLog.LogError("gameConfig moba_mvp_grade error");
                }
            }
        }

        /// <summary>
        /// Whether first blood is still available and who took it; it starts available and
        /// GetKillType switches it off for the rest of the match.
        /// </summary>
        class FristBlood
        {
            private bool isFirstBlood = true;
            private long playerGuid = 0;

            public long PlayerGuid
            {
                get { return playerGuid; }
                set { playerGuid = value; }
            }

            public bool IsFirstBlood
            {
                get { return isFirstBlood; }
                set { isFirstBlood = value; }
            }
        }

        /// <summary>
        /// Per-match record shared by all death handlers. It holds a TeamKills per camp, the
        /// first-blood state, the pit IDs announced as main camps and the end-of-match logs.
        /// OnBuddyKilled is the single entry point for deaths, and Calculate turns the statistics
        /// into logs once the match is over.
        /// </summary>
        class MobaAllTeamRecord : LSBase
        {
            /// <summary>
            /// Camp of the local player; drives the ally flag in the logs and the voice code.
            /// </summary>
            private int                          myTeamCamp       = 0;
            private long                         local_playerGuid = 0;
            private FristBlood                   firstBlood       = new FristBlood();
            private Dictionary<int, TeamKills>   dictTeamKills    = new Dictionary<int, TeamKills>();
            /// <summary>
            /// BuddyIDs of pits whose destruction is announced as killmaincamp; filled from
            /// TargetDead condition parameters while conditions are parsed.
            /// </summary>
            private List<long>                   lstCamps         = new List<long>();
            /// <summary>
            /// Output of Calculate, handed to MatchFightRecord. Each Calculate call appends to it,
            /// and nothing here clears it.
            /// </summary>
            private List<LocalMoba3v3Log>        lstLocalMoba3v3Log=new List<LocalMoba3v3Log>();
            /// <summary>
            /// Seeds one TeamKills per camp found in the battle seed, with zero counters for every
            /// player, so lookups for seeded players never miss. Each player seed must have at
            /// least one hero, since the template ID comes from lstHeros[0]. A GUID that appears
            /// twice keeps its first entry.
            /// </summary>
            public MobaAllTeamRecord(LSGame game,int myTeamCamp):base(game)
            {
                this.myTeamCamp = myTeamCamp;
                LSBattleSeedData seedData = game.BattleSeedData;
                local_playerGuid = seedData.playerGuid;
                for (var j = 0; j < seedData.listPlayerSeeds.Count; j++)
                {
                    var    camp       = seedData.listPlayerSeeds[j].camp;
                    long   guid       = seedData.listPlayerSeeds[j].playerGuid;
                    string name       = seedData.listPlayerSeeds[j].sNickName;
                    var    templateid = seedData.listPlayerSeeds[j].lstHeros[0].templateID;
                    if (!dictTeamKills.ContainsKey(camp))
                    {
                        dictTeamKills.Add(camp, new TeamKills());
                    }

                    if (!dictTeamKills[camp].dictbuddyKills.ContainsKey(guid))
                    {
                        dictTeamKills[camp].dictbuddyKills.Add(guid, 0);
                    }

                    if (!dictTeamKills[camp].dictTowerKills.ContainsKey(guid))
                    {
                        dictTeamKills[camp].dictTowerKills.Add(guid, 0);
                    }

                    if (!dictTeamKills[camp].dictBuddyDeads.ContainsKey(guid))
                    {
                        dictTeamKills[camp].dictBuddyDeads.Add(guid, 0);
                    }

                    // These zero scores make every camp's dictPlayerScores non-empty, which the
                    // First() call in Calculate needs.
                    if (!dictTeamKills[camp].dictPlayerScores.ContainsKey(guid))
                    {
                        dictTeamKills[camp].dictPlayerScores.Add(guid, 0);
                    }
                    
                    if (!dictTeamKills[camp].dictPlayerInfo.ContainsKey(guid))
                    {
                        dictTeamKills[camp].dictPlayerInfo.Add(guid,new PlayerInfo(name,templateid));
                    }
                }
            }

            /// <summary>
            /// Receives the ids listed in TargetDead condition strings; a repeated id is simply
            /// stored again.
            /// </summary>
            public void AddCamps(int pid)
            {
                lstCamps.Add(pid);
            }

            /// <summary>
            /// Current kill streak of e, or 0 when its camp or GUID has never been recorded.
            /// </summary>
            public int GetBuddyAccKills(LSEntity e)
            {
                if (dictTeamKills.ContainsKey(e.Camp))
                {
                    if (dictTeamKills[e.Camp].dictBuddyAccKills.ContainsKey(e.PlayerGUID))
                    {
                        return dictTeamKills[e.Camp].dictBuddyAccKills[e.PlayerGUID];
                    }
                }

                return 0;
            }
            
            /// <summary>
            /// Applies one death, crediting the killer's camp. A pit raises towerAllKills, a
            /// character or a monster raises teamAllKills, and per-player counts change only when
            /// the killer is a character. A killer from a camp absent from the seed changes no
            /// counters but still triggers both broadcasts. The kill broadcast runs after the
            /// killer's streak grows but before the dead character's DeadCount, so GetKillType
            /// still sees the streak being ended. The record broadcast runs last and reports the
            /// updated death count.
            /// </summary>
            public void OnBuddyKilled(LSEntity dead, LSEntity killer)
            {
                if (dictTeamKills.ContainsKey(killer.Camp))
                {
                    if (dead.IsPit)
                    {
                        dictTeamKills[killer.Camp].towerAllKills++;
                        if (killer.IsCharacter)
                            dictTeamKills[killer.Camp].killTowerCount(killer);
                    }
                    else if (dead.IsCharacter)
                    {
                        dictTeamKills[killer.Camp].teamAllKills++;
                        if (killer.IsCharacter)
                            dictTeamKills[killer.Camp].KillBuddyCount(killer);
                    }
                    else if (dead.IsMonster)
                    {
                        dictTeamKills[killer.Camp].teamAllKills++;
                    }
                }

                BroadcastKillMsg(dead, killer);

                if (dead.IsCharacter)
                {
                    if (dictTeamKills.ContainsKey(dead.Camp))
                    {
                        dictTeamKills[dead.Camp].DeadCount(dead);
                    }
                }

                BroadcastRecordMsg(dead, killer);
            }

            /// <summary>
            /// Refreshes the local player's own record when the local player was the killer or the
            /// victim. It also refreshes the scoreboard after character-on-character kills. The
            /// third value given to OnRefreshMyKillRecord is GetTeamKillRecord's third output, the
            /// player's tower-kill count.
            /// </summary>
            private void BroadcastRecordMsg(LSEntity dead, LSEntity killer)
            {
                if (game.GameDelegate != null)
                {
                    int buddyKills;
                    int buddyDeads;
                    int teamKills;
                    if (dead.IsLocalPlayer)
                    {
                        if ((game.GameDelegate as LSDelegate_Moba).OnRefreshMyKillRecord != null)
                        {
                            GetTeamKillRecord(dead, out buddyKills, out buddyDeads, out teamKills);
                            (game.GameDelegate as LSDelegate_Moba).OnRefreshMyKillRecord(buddyKills, buddyDeads, teamKills);
                        }
                    }

                    if (killer.IsLocalPlayer)
                    {
                        if ((game.GameDelegate as LSDelegate_Moba).OnRefreshMyKillRecord != null)
                        {
                            GetTeamKillRecord(killer, out buddyKills, out buddyDeads, out teamKills);
                            (game.GameDelegate as LSDelegate_Moba).OnRefreshMyKillRecord(buddyKills, buddyDeads, teamKills);
                        }
                    }

                    // The scoreboard shows the killer camp's buddyAllKills, which only changes on
                    // character-on-character kills.
                    if (dead.IsCharacter && killer.IsCharacter)
                    {
                        if ((game.GameDelegate as LSDelegate_Moba).OnRefreshScoreBoard != null)
                        {
                            (game.GameDelegate as LSDelegate_Moba).OnRefreshScoreBoard(killer.Camp, GetTeamAllBuddyKills(killer));
                        }
                    }
                }
            }

            /// <summary>
            /// Sends the kill announcement with its type and voice codes, then the killer's
            /// character-kill total, the killer camp's tower and total kill counts, and a separate
            /// character-death or monster-death notice. Each callback is optional and skipped when
            /// unset. GetKillType runs only when OnBuddyBeKilledMsg is set, so first blood is
            /// consumed only then.
            /// </summary>
            private void BroadcastKillMsg(LSEntity dead, LSEntity killer)
            {
                if (game.GameDelegate != null)
                {
                    if ((game.GameDelegate as LSDelegate_Moba).OnBuddyBeKilledMsg != null)
                    {
                        (game.GameDelegate as LSDelegate_Moba).OnBuddyBeKilledMsg(dead, killer,
                            GetKillType(dead, killer),
                            GetKillVoice(dead, killer),
                            myTeamCamp);
                    }

                    if ((game.GameDelegate as LSDelegate_Moba).OnNtfBuddyKillsInfo != null)
                    {
                        (game.GameDelegate as LSDelegate_Moba).OnNtfBuddyKillsInfo(killer, GetBuddyKills(killer), dead);
                    }

                    if ((game.GameDelegate as LSDelegate_Moba).OnNtfTeamKillsInfo != null)
                    {
                        (game.GameDelegate as LSDelegate_Moba).OnNtfTeamKillsInfo(killer.Camp,
                            GetTeamAllTowerKills(killer), GetTeamAllKills(killer));
                    }

                    if (dead.IsCharacter && (game.GameDelegate as LSDelegate_Moba).OnNtfBuddyBeKilled != null)
                    {
                        (game.GameDelegate as LSDelegate_Moba).OnNtfBuddyBeKilled(dead, killer);
                    }

                    if (dead.IsMonster && (game.GameDelegate as LSDelegate_Moba).OnMonsterBeKilled != null)
                    {
                        (game.GameDelegate as LSDelegate_Moba).OnMonsterBeKilled(dead, killer);
                    }
                }
            }

            /// <summary>
            /// Character kills of e, or 0 when its camp or GUID is unknown; the team getters below
            /// return 0 the same way for an unknown camp.
            /// </summary>
            private int GetBuddyKills(LSEntity e)
            {
                if (dictTeamKills.ContainsKey(e.Camp) && dictTeamKills[e.Camp].dictbuddyKills.ContainsKey(e.PlayerGUID))
                {
                    return dictTeamKills[e.Camp].dictbuddyKills[e.PlayerGUID];
                }
                else
                {
                    return 0;
                }
            }

            private int GetTeamAllBuddyKills(LSEntity e)
            {
                if (dictTeamKills.ContainsKey(e.Camp))
                {
                    return dictTeamKills[e.Camp].buddyAllKills;
                }
                else
                {
                    return 0;
                }
            }

            private int GetTeamAllKills(LSEntity e)
            {
                if (dictTeamKills.ContainsKey(e.Camp))
                {
                    return dictTeamKills[e.Camp].teamAllKills;
                }
                else
                {
                    return 0;
                }
            }

            private int GetTeamAllTowerKills(LSEntity e)
            {
                if (dictTeamKills.ContainsKey(e.Camp))
                {
                    return dictTeamKills[e.Camp].towerAllKills;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Fills the three outputs for e's GUID from its camp's dictionaries; each stays 0 when
            /// the matching entry is missing.
            /// </summary>
            private void GetTeamKillRecord(LSEntity e, out int buddyKills, out int buddyDeads, out int towerKills)
            {
                buddyKills = buddyDeads = towerKills = 0;
                if (dictTeamKills.ContainsKey(e.Camp))
                {
                    if (dictTeamKills[e.Camp].dictbuddyKills.ContainsKey(e.PlayerGUID))
                    {
                        buddyKills = dictTeamKills[e.Camp].dictbuddyKills[e.PlayerGUID];
                    }

                    if (dictTeamKills[e.Camp].dictBuddyDeads.ContainsKey(e.PlayerGUID))
                    {
                        buddyDeads = dictTeamKills[e.Camp].dictBuddyDeads[e.PlayerGUID];
                    }

                    if (dictTeamKills[e.Camp].dictTowerKills.ContainsKey(e.PlayerGUID))
                    {
                        towerKills = dictTeamKills[e.Camp].dictTowerKills[e.PlayerGUID];
                    }
                }
            }

            /// <summary>
            /// Picks the announcement code by precedence. A pit as killer gives 2, the same value
            /// as normalkill. A destroyed pit gives killmaincamp or killtower. After that come
            /// first blood, then a shutdown, then the killer's streak. Example: the killer's streak
            /// has just reached 3 and the victim had 1, with first blood taken, so the result is
            /// triplekill.
            /// </summary>
            private int GetKillType(LSEntity dead, LSEntity killer)
            {
                int a = 0;
                if (killer.IsPit)
                {
                    a = 2;
                }
                else if (dead.IsPit)
                {
                    if (lstCamps.Contains(dead.BuddyID))
                    {
                        a = (int) MobaBroadcastKillTpye.killmaincamp;
                    }
                    else
                    {
                        a = (int) MobaBroadcastKillTpye.killtower;
                    }
                }
                else if (firstBlood.IsFirstBlood)
                {
                    firstBlood.IsFirstBlood = false;
                    firstBlood.PlayerGuid = killer.PlayerGUID;
                    a = (int) MobaBroadcastKillTpye.firstblood;
                }
                else
                {
                    // The victim's streak is still intact here because DeadCount runs after the
                    // broadcast. A victim on 4 or more kills gives endkill whatever the killer's
                    // streak.
                    int num = GetBuddyAccKills(dead);

                    if (num >= 4)
                    {
                        a = (int) MobaBroadcastKillTpye.endkill;
                    }
                    else
                    {
                        // The killer's streak already includes this kill. Streaks only grow
                        // through KillBuddyCount, so a killer that is not a character reads
                        // whatever its GUID's streak holds, 0 if none, and usually falls to
                        // normalkill.
                        num = GetBuddyAccKills(killer);

                        if (num == (int) GodLike.doublekill)
                        {
                            a = (int) MobaBroadcastKillTpye.doublekill;
                        }
                        else if (num == (int) GodLike.triplekill)
                        {
                            a = (int) MobaBroadcastKillTpye.triplekill;
                        }
                        else if (num == (int) GodLike.quadrakill)
                        {
                            a = (int) MobaBroadcastKillTpye.quadrakill;
                        }
                        else if (num >= (int) GodLike.pentakill)
                        {
                            a = (int) MobaBroadcastKillTpye.pentakill;
                        }
                        else
                        {
                            a = (int) MobaBroadcastKillTpye.normalkill;
                        }
                    }
                }

                return a;
            }

            /// <summary>
            /// Voice code from the local player's point of view, first match wins. It is 1 when the
            /// local player killed, 2 when an ally killed, 3 when the local player died, 4 when an
            /// ally died, and 0 when neither side involves the local camp.
            /// </summary>
            private int GetKillVoice(LSEntity dead, LSEntity killer)
            {
                int a = 0;
                if (killer.IsLocalPlayer)
                {
                    a = 1;
                }
                else if (killer.Camp == myTeamCamp)
                {
                    a = 2;
                }
                else if (dead.IsLocalPlayer)
                {
                    a = 3;
                }
                else if (dead.Camp == myTeamCamp)
                {
                    a = 4;
                }

                return a;
            }

            /// <summary>
            /// Decides a time-over result between camps 5 and 6 only. It compares standing towers
            /// first, then the total HP of those towers, then kills minus deaths; a full tie goes
            /// to camp 5. thisRoom.dictKillTower holds each camp's own tower net IDs, and
            /// OnPitKilled removes destroyed ones, so the counts are towers left. The room must
            /// list both camps and both camps must be in the seed, or the indexers throw. Example:
            /// 2 towers each with HP sums of 3000 and 2500 gives camp 5.
            /// </summary>
            public int CalculateWinner(Room thisRoom)
            {
                int campA = 5;
                int campB = 6;
                List<int> listCamp1Towers = thisRoom.dictKillTower[campA];
                List<int> listCamp2Towers = thisRoom.dictKillTower[campB];
                int towers1 = listCamp1Towers.Count;
                int towers2 = listCamp2Towers.Count;
                if (towers1 > towers2)
                {
                    return campA;
                }
                else if (towers1 < towers2)
                {
                    return campB;
                }
                else
                {
                    // Matches each standing tower's net ID against pit BuddyIDs; if several pits
                    // share that ID, each adds its HP.
                    List<LSEntity> pits = game.Main_EntityWorld.EntityCollection.Pits;
                    long hpSum1 = 0;
                    for (int i = 0; i < towers1; i++)
                    {
                        for (int j = 0; j < pits.Count; j++)
                        {
                            if (pits[j].BuddyID == listCamp1Towers[i])
                            {
                                hpSum1 += pits[j].Attribute.GetHp();
                            }
                        }
                    }

                    long hpSum2 = 0;
                    for (int i = 0; i < towers2; i++)
                    {
                        for (int j = 0; j < pits.Count; j++)
                        {
                            if (pits[j].BuddyID == listCamp2Towers[i])
                            {
                                hpSum2 += pits[j].Attribute.GetHp();
                            }
                        }
                    }

                    if (hpSum1 > hpSum2)
                    {
                        return campA;
                    }
                    else if (hpSum1 < hpSum2)
                    {
                        return campB;
                    }
                    else
                    {
                        // Only character kills and deaths count here, from KillBuddyCount and
                        // DeadCount.
                        int killSum1 = dictTeamKills[campA].buddyAllKills - dictTeamKills[campA].buddyAllDeads;
                        int killSum2 = dictTeamKills[campB].buddyAllKills - dictTeamKills[campB].buddyAllDeads;
                        if (killSum1 > killSum2)
                        {
                            return campA;
                        }
                        else if (killSum1 < killSum2)
                        {
                            return campB;
                        }
                        else
                            return campA;
                    }
                }
            }

            /// <summary>
            /// Scores each camp and builds one log per player. A camp's MVP is its first entry
            /// after sorting, so every camp gets exactly one MVP. The constructor gave every camp
            /// at least one score entry, so First() always has an element.
            /// </summary>
            public void Calculate()
            {
                foreach (var camp in dictTeamKills)
                {
                    camp.Value.Calculate();
                    var winner = camp.Value.dictPlayerScores.First().Key;
                    foreach (var info in camp.Value.dictPlayerScores)
                    {
                        LocalMoba3v3Log log = new LocalMoba3v3Log();
                        log.camp = camp.Key;
                        log.player_id = info.Key;
                        log.score = info.Value;
                        int killCount = 0;
                        camp.Value.dictbuddyKills.TryGetValue(log.player_id, out killCount);
                        int deadCount = 0;
                        camp.Value.dictBuddyDeads.TryGetValue(log.player_id, out deadCount);
                        int towerKill = 0;
                        camp.Value.dictTowerKills.TryGetValue(log.player_id, out towerKill);
                        int godKill = 0;
                        camp.Value.dictGodlikes.TryGetValue(log.player_id, out godKill);
                        PlayerInfo playerInfo = null;
                        camp.Value.dictPlayerInfo.TryGetValue(log.player_id, out playerInfo);

                        log.kill_count = killCount;
                        log.dead_count = deadCount;
                        log.break_towers = towerKill;
                        log.super_kill_times = godKill;
                        // allyCamp marks players on the local player's camp; isLocalPlayer marks
                        // the seed's own GUID.
                        log.allyCamp = myTeamCamp == log.camp ? true : false;
                        log.isLocalPlayer = log.player_id == local_playerGuid ? true : false;
                        if (playerInfo != null)
                        {
                            log.playerName = playerInfo.name;
                            log.templateid = playerInfo.templateid;
                        }

                        if (log.player_id == winner)
                        {
                            log.is_mvp = 1;
                        }
                        else
                        {
                            log.is_mvp = 0;
                        }

                        lstLocalMoba3v3Log.Add(log);
                    }
                }
            }

            public List<LocalMoba3v3Log> GetLogs()
            {
                return lstLocalMoba3v3Log;
            }
        }

        /// <summary>
        /// Tower layout of one scene: for each camp, the net IDs of its pit entities from the stage
        /// config. OnPitKilled removes destroyed pits, so during play the lists hold the towers
        /// still standing.
        /// </summary>
        class Room
        {
            public Dictionary<int, List<int>> dictKillTower = new Dictionary<int, List<int>>();
            /// <summary>
            /// Walks every part, batch and entity of the stage and groups pit entries by their own
            /// camp, casting net IDs to int. A missing stage leaves the room empty. Any exception
            /// is logged and swallowed, keeping whatever was added before it.
            /// </summary>
            public void AddKillTowers(int sceneID)
            {
                try
                {
                    var gameData = DataLayer.Instance.sceneConfigData;
                    var sceneData = gameData.GetStageInfo(sceneID);
                    if (sceneData == null)
                        return;
                    var dictPart = sceneData.dictPart;
                    var itor = dictPart.GetEnumerator();
                    while (itor.MoveNext())
                    {
                        var part = itor.Current.Value;
                        var dictStageBatch = part.dictStageBatch;
                        var itor1 = dictStageBatch.GetEnumerator();
                        while (itor1.MoveNext())
                        {
                            var batch = itor1.Current.Value;
                            var itor2 = batch.dictEntityInfo.GetEnumerator();
                            while (itor2.MoveNext())
                            {
                                var info = itor2.Current.Value;
                                if (info.nType == (int) LSEntityType.pit)
                                {
                                    int camp = (int) info.eMyCamp;
                                    if (dictKillTower.ContainsKey(camp))
                                        dictKillTower[camp].Add((int) info.nNetID);
                                    else
                                    {
                                        dictKillTower[camp] = new List<int>();
                                        dictKillTower[camp].Add((int) info.nNetID);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LSLog.LogError(e.StackTrace.ToString());
                    LSLog.LogError(e.ToString());
                }
            }
        }

        private int                          myTeamCamp = 0;
        private int                          copyID     = 0;
        private int                          sceneID;
        private Dictionary<int, Room>        dictScene  = new Dictionary<int, Room>();
        /// <summary>
        /// Room of the active scene, set by ActiveScene; null until then or when the scene ID is
        /// not in the copy's room list.
        /// </summary>
        private Room                         thisRoom;
        private MobaAllTeamRecord            allTeamRecord;
        /// <summary>
        /// Set once a TargetMonster condition has ended the match, after GameOver has already run.
        /// </summary>
        private bool                         isFinish = false;

        /// <summary>
        /// Streak lengths compared against dictBuddyAccKills.
        /// </summary>
        enum GodLike
        {
            doublekill = 2,
            triplekill = 3,
            quadrakill = 4,
            pentakill = 5,
        }

        /// <summary>
        /// Announcement codes passed to OnBuddyBeKilledMsg by GetKillType.
        /// </summary>
        enum MobaBroadcastKillTpye
        {
            firstblood = 1,
            normalkill = 2,
            doublekill = 3,
            triplekill = 4,
            quadrakill = 5,
            pentakill = 6,
            endkill = 7,
            killtower = 8,
            killmaincamp = 9
        }

        public LSMobaCopyOverCondition(LSGame game, int copyID, int myTeamCamp) : base(game)
        {
            this.myTeamCamp = myTeamCamp;
            this.copyID = copyID;
            // Must exist before CreateAllExtraCondition runs, because parsing TargetDead
            // conditions calls its AddCamps.
            allTeamRecord = new MobaAllTeamRecord(game, myTeamCamp);
            RegisterMsg((int) MsgDefine.GameOverMobaTimeOver, OnTimeOver);
            CreateAllScene(copyID);
            CreateAllExtraCondition(copyID);
            RegisterMsg<LSEntity, LSEntity>((int) MsgDefine.GameOverMobaPitKill, OnPitKilled);
            RegisterMsg<LSEntity, LSEntity>((int)MsgDefine.GameOverCheckPlayerDead, OnPlayerEntityDead);
            RegisterMsg<LSEntity, LSEntity, DeadType>((int) MsgDefine.GameOverMonsterDead, OnMonsterKilled);
        }

        /// <summary>
        /// TryGetValue sets thisRoom to null for an unknown scene ID.
        /// </summary>
        public override void ActiveScene(int sceneID)
        {
            this.sceneID = sceneID;
            dictScene.TryGetValue(sceneID, out thisRoom);
        }

        public void UpdateLockstep()
        {

        }

        public void OnTimeOver()
        {
            // A full tie resolves to camp 5, so for a local player on camp 6 it is a loss.
            int winCamp = allTeamRecord.CalculateWinner(thisRoom);
            LSGame.GameOverResult result = myTeamCamp == winCamp ? LSGame.GameOverResult.win : LSGame.GameOverResult.lose;
            GameOver(result);
        }

        /// <summary>
        /// Scores and logs are produced before game.GameOver so that MatchFightRecord already holds
        /// them; the list reference itself is stored, so it is shared with allTeamRecord.
        /// </summary>
        private void GameOver(LSGame.GameOverResult result)
        {
            allTeamRecord.Calculate();
            game.Main_EntityWorld.MatchFightRecord.Moba3v3Logs = allTeamRecord.GetLogs();
            game.GameOver(result);
        }

        private void Finish(bool isWin)
        {
            LSGame.GameOverResult result = isWin ? LSGame.GameOverResult.win : LSGame.GameOverResult.lose;
            GameOver(result);
            isFinish = true;
        }

        /// <summary>
        /// Handles a destroyed pit. Its BuddyID goes into the inherited lstDeadMonsters, the kill
        /// is recorded, and the pit leaves its camp's standing-tower list; then the TargetMonster
        /// conditions are checked. If that check ended the match, the camera is aimed at the
        /// destroyed pit's model.
        /// </summary>
        public void OnPitKilled(LSEntity pit, LSEntity killer)
        {
            lstDeadMonsters.Add(pit.BuddyID);
            allTeamRecord.OnBuddyKilled(pit, killer);
            if (thisRoom != null)
            {
                if (thisRoom.dictKillTower.ContainsKey(pit.Camp))
                {
                    if (thisRoom.dictKillTower[pit.Camp].Contains((int)pit.BuddyID))
                    {
                        thisRoom.dictKillTower[pit.Camp].Remove((int)pit.BuddyID);
                    }
                }
            }
            
            CheckCopyExtraCondition_TargetMonster();
            if (isFinish)
            {
                LSSingleton<CameraManager>.Instance.SetCameraTarget(pit.Visual.ModelObj);
            }
        }

        public void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            // Player and monster deaths never end the match here; they only feed the statistics
            // and broadcasts.
            allTeamRecord.OnBuddyKilled(deadEntity, attacker);
            SetDoEventReturnFlag(false);
        }

        public void OnMonsterKilled(LSEntity deadEntity, LSEntity attacker, DeadType type = DeadType.Real)
        {
            allTeamRecord.OnBuddyKilled(deadEntity, attacker);
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Nulling both condition lists makes every later check return at once, so this path can
        /// finish the match only once.
        /// </summary>
        private void ClearAllCondition()
        {
            lstDeadMonsters.Clear();
            lstCopyExtraWinCond = null;
            lstCopyExtraLoseCond = null;
        }

        /// <summary>
        /// Tests only conditions that contain a TargetMonster sub-condition, from the last to the
        /// first. Win conditions are checked first, so if a win and a lose condition are both met
        /// the result is a win. The first condition met clears all conditions and finishes the
        /// match.
        /// </summary>
        private void CheckCopyExtraCondition_TargetMonster()
        {
            if (lstCopyExtraWinCond != null)
            {
                for (int i = lstCopyExtraWinCond.Count - 1; i >= 0; i--)
                {
                    for (int j = 0; j < lstCopyExtraWinCond[i].conds.Count; j++)
                    {
                        if (lstCopyExtraWinCond[i].conds[j].copyType == (int) CopyExtraConditonType.TargetMonster)
                        {
                            if (lstCopyExtraWinCond[i].isFinished(this))
                            {
                                ClearAllCondition();
                                Finish(true);
                                return;
                            }
                        }
                    }
                }
            }

            if (lstCopyExtraLoseCond != null)
            {
                for (int i = lstCopyExtraLoseCond.Count - 1; i >= 0; i--)
                {
                    for (int j = 0; j < lstCopyExtraLoseCond[i].conds.Count; j++)
                    {
                        if (lstCopyExtraLoseCond[i].conds[j].copyType == (int) CopyExtraConditonType.TargetMonster)
                        {
                            if (lstCopyExtraLoseCond[i].isFinished(this))
                            {
                                ClearAllCondition();
                                Finish(false);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses extraWinCond and extraLoseCond from the copy table. Each is a '|' separated list
        /// of entries whose ';' separated fields start with a condition type ID. TargetDead entries
        /// are camp-specific: the second field is a camp, entries for other camps are skipped, and
        /// for the local camp the first four characters are cut and the third field becomes the
        /// type. With one-character fields, "x;y;z;..." becomes "z;...". Entries that yield a
        /// CopyExtraCond_TargetDead pass every field after the first to AddCamps.
        /// </summary>
        private void CreateAllExtraCondition(int copyID)
        {
            sCopyInfo pInfo;
            DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(copyID, out pInfo);
            sCopyItemTbl copyTable = pInfo.copyTbl;

            // The type lists are rebuilt here; a condition list stays null when its string is
            // empty, which the checks treat as no condition.
            allWinConditionType.Clear();
            allLoseConditionType.Clear();

            string strWinCond = copyTable.extraWinCond;
            if (!string.IsNullOrEmpty(strWinCond))
            {
                lstCopyExtraWinCond = new List<CopyTargetCondition>();
                string[] arr = strWinCond.Split('|');
                for (int i = 0; i < arr.Length; i++)
                {
                    string s = arr[i];
                    String[] cond = s.Split(';');
                    // int.Parse throws on a non-numeric field, which aborts construction.
                    int enumId = int.Parse(cond[0]);
                    if (enumId == (int) CopyExtraConditonType.TargetDead)
                    {
                        int camp = int.Parse(cond[1]);
                        if (camp == myTeamCamp)
                        {
                            s = s.Remove(0, 4);
                            enumId = int.Parse(cond[2]);
                        }
                        else
                        {
                            continue;
                        }    
                    }

                    allWinConditionType.Add((CopyExtraConditonType) enumId);
                    CopyTargetCondition targetCondition = new CopyTargetCondition();
                    CopyExtraCond condition = CopyExtraCondFactory.CreateCopyExtraCond(game, enumId);
                    condition.ParseCondition(s);
                    targetCondition.AddCondition(condition);
                    lstCopyExtraWinCond.Add(targetCondition);

                    if (condition is CopyExtraCond_TargetDead)
                    {
                        string[] strSplits = s.Split(';');
                        if (strSplits.Length < 2)
                        {
                            LSLog.LogError("CopyExtraCond_Target condition param error");
                        }
                        else
                        {
                            for (int j = 1; j < strSplits.Length; j++)
                            {
                                allTeamRecord.AddCamps(int.Parse(strSplits[j]));
                            }
                        }
                    }
                }
            }

            string strLoseCond = copyTable.extraLoseCond;
            if (!string.IsNullOrEmpty(strLoseCond))
            {
                // Same parsing as the win conditions, filling the lose lists.
                lstCopyExtraLoseCond = new List<CopyTargetCondition>();
                string[] arr = strLoseCond.Split('|');
                for (int i = 0; i < arr.Length; i++)
                {
                    string s = arr[i];
                    String[] cond = s.Split(';');
                    int enumId = int.Parse(cond[0]);
                    if (enumId == (int)CopyExtraConditonType.TargetDead)
                    {
                        int camp = int.Parse(cond[1]);
                        if (camp == myTeamCamp)
                        {
                            s = s.Remove(0, 4);
                            enumId = int.Parse(cond[2]);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    allLoseConditionType.Add((CopyExtraConditonType)enumId);
                    CopyTargetCondition targetCondition = new CopyTargetCondition();
                    CopyExtraCond condition = CopyExtraCondFactory.CreateCopyExtraCond(game, enumId);
                    condition.ParseCondition(s);
                    targetCondition.AddCondition(condition);
                    lstCopyExtraLoseCond.Add(targetCondition);
                    
                    if (condition is CopyExtraCond_TargetDead)
                    {
                        string[] strSplits = s.Split(';');
                        if (strSplits.Length < 2)
                        {
                            LSLog.LogError("CopyExtraCond_Target condition param error");
                        }
                        else
                        {
                            for (int j = 1; j < strSplits.Length; j++)
                            {
                                allTeamRecord.AddCamps(int.Parse(strSplits[j]));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one Room per scene ID in the copy's ';' separated allRoom field. A missing copy
        /// leaves dictScene empty, and a repeated ID makes Dictionary.Add throw.
        /// </summary>
        private void CreateAllScene(int copyID)
        {
            SceneDirInfoData dirInfo = DataLayer.Instance.sceneDirInfo;
            sCopyInfo cinfo = null;
            dirInfo.GetPvmCopyInfo(copyID, out cinfo);
            if (cinfo == null)
                return;
            string[] allRoom = cinfo.copyTbl.allRoom.Split(';');
            for (int i = 0; i < allRoom.Length; i++)
            {
                int id = int.Parse(allRoom[i]);
                Room room = new Room();
                room.AddKillTowers(id);
                dictScene.Add(id, room);
            }
        }
    }
}
