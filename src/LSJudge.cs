/*
 * Turns an end-of-fight event into an sFightResult for one game mode. JudgeResult looks at
 * data.reson and calls one of four abstract hooks, and each subclass fills the result in its own
 * way; a reason that matches none of the four leaves the result as sFightResult.Clear. The static
 * helpers shared by the subclasses compare health ratios between two entities or two whole team
 * lists, test whether teams are wiped out, find a living replacement and locate the team that
 * holds an entity. Two subclasses return Clear from every hook, and the others differ mainly in
 * whether they name winner, loser and replacer or report alive-hero counts.
 */
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Base judge: a subclass supplies the four hooks, and callers only use JudgeResult and the
    /// static helpers.
    /// </summary>
    public abstract class LSJudge
    {
        /// <summary>
        /// Each hook gets the fight data by reference and must assign result; JudgeResult calls at
        /// most one hook per call.
        /// </summary>
        protected abstract void Judge_PlayerDead(ref sFightData data, out sFightResult result);
        protected abstract void Judge_TimeOver(ref sFightData data, out sFightResult result);
        protected abstract void Judge_ContantDroped(ref sFightData data, out sFightResult result);
        protected abstract void Judge_Exit(ref sFightData data, out sFightResult result);

        /// <summary>
        /// Result is set to Clear first, so the out parameter is assigned even when the reason
        /// matches no branch; a matching branch then replaces it entirely through the hook's own
        /// out parameter.
        /// </summary>
        public void JudgeResult(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            if (data.reson == eResultReason.eResultReason_TimeOver)
            {
                Judge_TimeOver(ref data, out result);
            }
            else if (data.reson == eResultReason.eResultReason_EntityDead)
            {
                Judge_PlayerDead(ref data, out result);
            }
            else if (data.reson == eResultReason.eResultReason_ContactDroped)
            {
                Judge_ContantDroped(ref data, out result);
            }
            else if (data.reson == eResultReason.eResultReason_Exit)
            {
                Judge_Exit(ref data, out result);
            }
        }


        /// <summary>
        /// Returns true when entity A wins on remaining health. Each side's health becomes a
        /// per-mille ratio of current to max HP, truncated to a whole number. Example: A at
        /// 450/1000 gives 450 and B at 900/2000 gives 450, a tie, so the entity with the smaller
        /// PlayerGUID wins.
        /// </summary>
        public static bool JudgeWinBetweenEntity(LSEntity entiyA, LSEntity entiyB)
        {
            if (null == entiyA && null == entiyA)   // can not judge 
                return false;
            else if (null == entiyA)                // entity B win 
                return false;
            else if (null == entiyB)                // entity A win
                return true;

            // Current and max HP are read from each entity's attribute set before any comparison.
            long hpCurrA = entiyA.Attribute.GetAttr(AttrID.hpCur);
            long hpMaxA = entiyA.Attribute.GetAttr(AttrID.hpMax);
            long hpCurB = entiyB.Attribute.GetAttr(AttrID.hpCur);
            long hpMaxB = entiyB.Attribute.GetAttr(AttrID.hpMax);

            // The long cast truncates, so ratios that differ by less than one thousandth compare
            // equal: 333/1000 and 1/3 both give 333.
            long valueA = (long)(((float)hpCurrA / (float)hpMaxA) * 1000.0f);
            long valueB = (long)(((float)hpCurB / (float)hpMaxB) * 1000.0f);

            // On equal ratios the lower PlayerGUID wins, so a tie still gives one answer that
            // depends only on the two entities.
            if (valueA == valueB)
                return entiyA.PlayerGUID < entiyB.PlayerGUID;

            return valueA > valueB;
        }

        /// <summary>
        /// Compares two sides by pooled health: sums current and max HP over every non-null member
        /// of every team in each list, then compares the two ratios at a resolution of one
        /// ten-thousandth. Example: side A with members at 500/1000 and 0/1000 gives 5000, side B
        /// with 800/2000 gives 4000, so A wins. Two null lists return false.
        /// </summary>
        public static bool JudgeWinBetweenEntityList(List<LSPlayerTeam> teamListA, List<LSPlayerTeam> teamListB)
        {
            if (null == teamListA && null == teamListB)
                return false;

            // Per-member values are reused across both loops; only the totals carry the result.
            long hpCurrA = 0, hpMaxA = 0, hpCurrB = 0, hpMaxB = 0;
            long valueA = 0, valueB = 0;
            // The GUID totals are used only to break a tie between the two ratios.
            long hpCurrATotal = 0, hpMaxATotal = 0, hpCurrBTotal = 0, hpMaxBTotal = 0,AUIDTotal=0,BUIDTotal=0;

            // Walks every team of side A and every member of each team; null member slots are
            // skipped, so they add nothing to the health or GUID totals.
            for (int i = 0; i < teamListA.Count; i++)
            {
                LSPlayerTeam listA = teamListA[i];
                List<LSEntity> members = listA.GetTeamMembers();
                for (int j = 0; j < members.Count; j++)
                {
                    LSEntity eA = members[j];
                    if (null == eA)
                        continue;

                    hpCurrA = eA.Attribute.GetAttr(AttrID.hpCur);
                    hpMaxA = eA.Attribute.GetAttr(AttrID.hpMax);

                    hpCurrATotal += hpCurrA;
                    hpMaxATotal += hpMaxA;
                    AUIDTotal += eA.PlayerGUID;
                }

            }
            // Scaled by 10000 here, not 1000 as for single entities, so pooled ratios are compared
            // to four decimal places after truncation; e.g. totals 1234/5000 give 2468.
            valueA = (long)(((float)hpCurrATotal / (float)hpMaxATotal) * 10000.0f);

            // Same accumulation for side B.
            for (int i = 0; i < teamListB.Count; i++)
            {
                LSPlayerTeam listB = teamListB[i];
                List<LSEntity> members = listB.GetTeamMembers();
                for (int j = 0; j < members.Count; j++)
                {
                    LSEntity eB = members[j];
                    if (null == eB)
                        continue;
                    hpCurrB = eB.Attribute.GetAttr(AttrID.hpCur);
                    hpMaxB = eB.Attribute.GetAttr(AttrID.hpMax);

                    hpCurrBTotal += hpCurrB;
                    hpMaxBTotal += hpMaxB;

                    BUIDTotal += eB.PlayerGUID;
                }
            }
            valueB = (long)(((float)hpCurrBTotal / (float)hpMaxBTotal) * 10000.0f);

            // Equal pooled ratios fall back to the summed GUIDs, and the side with the lower sum
            // wins.
            if (valueA == valueB)
                return AUIDTotal < BUIDTotal;

            return valueA > valueB;
        }

        /// <summary>
        /// Thin wrapper over the team's own IsAllMemberDead, which passes the optional except
        /// entity along unchanged.
        /// </summary>
        public static bool IsTeamMemberAllDead(LSPlayerTeam team, LSEntity except = null)
        {
            return team.IsAllMemberDead(except);
        }

        /// <summary>
        /// Returns the first member in list order that is non-null, alive and not the team's
        /// CurEntity, or null if none qualifies; the Kof and Pvp judges use it to pick the replacer
        /// after a loss.
        /// </summary>
        public static LSEntity GetNextTeamMember(LSPlayerTeam team)
        {
            List<LSEntity> members = team.GetTeamMembers();
            foreach (var member in members)
            {
                if (member != null && member != team.CurEntity && member.Attribute.IsAlive)
                    return member;
            }
            return null;
        }

        /// <summary>
        /// Linear search that returns the first team in list order whose Contain accepts the
        /// entity. For a null list, a null entity or no match, outTeam stays null and the result is
        /// false.
        /// </summary>
        public static bool IsInTeamList(List<LSPlayerTeam> teamList, LSEntity entity, out LSPlayerTeam outTeam)
        {
            outTeam = null;
            if (null == teamList || null == entity)
                return false;

            foreach (LSPlayerTeam team in teamList)
            {
                if (team.Contain(entity))
                {
                    outTeam = team;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when every team in the list reports all members dead; an empty list gives
        /// true.
        /// </summary>
        public static bool IsTeamMembersAllDead(List<LSPlayerTeam> teamList)
        {
            foreach (LSPlayerTeam team in teamList)
            {
                if (!team.IsAllMemberDead())
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Judge that reports, after a death or a timeout, either that the losing team is exhausted
    /// (allOver) or which living member replaces the loser.
    /// </summary>
    class LSJudge_Kof : LSJudge
    {

        /// <summary>
        /// Finds the dead entity's side by searching both team lists. The enemy lookup runs second
        /// and resets the ally flag, so membership in the enemy list takes precedence. If the
        /// entity is found in neither list, an error is logged and the result keeps only its
        /// reason.
        /// </summary>
        protected override void Judge_PlayerDead(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_EntityDead;
            bool ally = false, enemy = false;
            LSPlayerTeam allyTeam, enemyTeam;

            if (LSJudge.IsInTeamList(data.allyTeamList, data.deader, out allyTeam))
            {
                ally = true;
                enemy = false;
            }

            if (LSJudge.IsInTeamList(data.enemyTeamList, data.deader, out enemyTeam))
            {
                ally = false;
                enemy = true;
            }

            if ((ally && enemy) || (!ally && !enemy))
            {
                LSLog.LogFilterError(LSLogTag.JUDGE, "胜负无法判断");
            }
            else
            {
                // The dead entity was an ally, so the enemy side wins and the attacker is recorded
                // as winner.
                if (ally)
                {
                    result.allyWin = false;
                    result.winner = data.attacker;
                    result.loser = data.deader;

                    // A fully dead ally team ends the match; otherwise the next living member
                    // becomes the replacer.
                    if (LSJudge.IsTeamMemberAllDead(allyTeam))
                    {
                        result.allOver = true;
                        result.replacer = null;
                    }
                    else
                    {
                        result.allOver = false;
                        result.replacer = LSJudge.GetNextTeamMember(allyTeam);
                    }
                }

                // Mirror case: an enemy died, so the ally side wins and the replacer comes from
                // the enemy team.
                if (enemy)
                {
                    result.allyWin = true;
                    result.winner = data.attacker;
                    result.loser = data.deader;

                    if (LSJudge.IsTeamMemberAllDead(enemyTeam))
                    {
                        result.allOver = true;
                        result.replacer = null;
                    }
                    else
                    {
                        result.allOver = false;
                        result.replacer = LSJudge.GetNextTeamMember(enemyTeam);
                    }
                }
            }
        }

        /// <summary>
        /// On timeout only the two current fighters are compared by health ratio, not the whole
        /// teams. The loser is then marked dead and its HP set to zero before the team checks, so
        /// those checks count it as dead. Whether the losing team is then exhausted decides between
        /// ending the match and naming a replacer from that team.
        /// </summary>
        protected override void Judge_TimeOver(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_TimeOver;


            bool allyWin = LSJudge.JudgeWinBetweenEntity(data.curAllyTeam.CurEntity, data.curEnemyTeam.CurEntity);

            result.allyWin = allyWin;
            result.winner = allyWin ? data.curAllyTeam.CurEntity : data.curEnemyTeam.CurEntity;
            result.loser = allyWin ? data.curEnemyTeam.CurEntity : data.curAllyTeam.CurEntity;

            // Loser can be null when JudgeWinBetweenEntity ruled on a missing current entity.
            if (null != result.loser)
            {
                result.loser.Attribute.DeathORAliveFlag = eDeathORAlive.Dead;
                result.loser.Attribute.SetCurHp(0);
            }


            if (allyWin)
            {
                if (LSJudge.IsTeamMemberAllDead(data.curEnemyTeam, data.curAllyTeam.CurEntity))
                {
                    result.allOver = true;
                    result.replacer = null;
                }
                else
                {
                    result.allOver = false;
                    result.replacer = LSJudge.GetNextTeamMember(data.curEnemyTeam);
                }
            }
            else
            {
                if (LSJudge.IsTeamMemberAllDead(data.curAllyTeam, data.curAllyTeam.CurEntity))
                {
                    result.allOver = true;
                    result.replacer = null;
                }
                else
                {
                    result.allOver = false;
                    result.replacer = LSJudge.GetNextTeamMember(data.curAllyTeam);
                }
            }
        }

        /// <summary>
        /// Dropped contact always ends the match: the side whose current team contains the dropper
        /// loses. If a current team or the dropper is null, or the dropper is in neither team, the
        /// result keeps allOver true and the Clear value of allyWin.
        /// </summary>
        protected override void Judge_ContantDroped(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_ContactDroped;
            result.allOver = true;

            if (null == data.curAllyTeam) return;
            if (null == data.curEnemyTeam) return;
            if (null == data.contantDroper) return;

            if (data.curAllyTeam.Contain(data.contantDroper))
            {
                result.allyWin = false;
            }

            if (data.curEnemyTeam.Contain(data.contantDroper))
            {
                result.allyWin = true;
            }
        }

        /// <summary>
        /// Exit gives back sFightResult.Clear unchanged in this mode.
        /// </summary>
        protected override void Judge_Exit(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }
    }

    /// <summary>
    /// Judge that reports only which side won and whether the fight is over; winner, loser and
    /// replacer are left null.
    /// </summary>
    class LSJudge_OfflinePk : LSJudge
    {
        /// <summary>
        /// Same side lookup as the Kof judge, but nothing is recorded beyond allyWin and allOver;
        /// allOver becomes true once the dead entity's whole team is dead.
        /// </summary>
        protected override void Judge_PlayerDead(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_EntityDead;
            result.winner = null;
            result.loser = null;
            result.replacer = null;

            bool ally = false, enemy = false;
            LSPlayerTeam allyTeam, enemyTeam;

            if (LSJudge.IsInTeamList(data.allyTeamList, data.deader, out allyTeam))
            {
                ally = true;
                enemy = false;
            }

            if (LSJudge.IsInTeamList(data.enemyTeamList, data.deader, out enemyTeam))
            {
                ally = false;
                enemy = true;
            }

            if ((ally && enemy) || (!ally && !enemy))
            {
                LSLog.LogFilterError(LSLogTag.JUDGE, "胜负无法判断");
            }
            else
            {

                if (ally)
                {
                    result.allyWin = false;

                    if (LSJudge.IsTeamMemberAllDead(allyTeam))
                    {
                        result.allOver = true;
                    }
                    else
                    {
                        result.allOver = false;
                    }
                }

                if (enemy)
                {
                    result.allyWin = true;

                    if (LSJudge.IsTeamMemberAllDead(enemyTeam))
                    {
                        result.allOver = true;
                    }
                    else
                    {
                        result.allOver = false;
                    }
                }
            }
        }

        /// <summary>
        /// Timeout always ends the fight. The ally side wins outright if the current enemy team is
        /// all dead; otherwise the side with the higher pooled health ratio across all its teams
        /// wins.
        /// </summary>
        protected override void Judge_TimeOver(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_TimeOver;
            result.allOver = true;
            result.winner = null;
            result.loser = null;
            result.replacer = null;

            if (LSJudge.IsTeamMemberAllDead(data.curEnemyTeam))
            {
                result.allyWin = true;
            }
            else
            {
                // This unqualified call resolves to the instance method declared below in this
                // class, which hides the static one in LSJudge.
                result.allyWin = JudgeWinBetweenEntityList(data.allyTeamList,data.enemyTeamList);
            }
        }

        /// <summary>
        /// Applies the same pooled-health rule as LSJudge.JudgeWinBetweenEntityList: sums HP over
        /// every non-null member, compares ratios scaled by 10000, and breaks ties with the lower
        /// GUID sum.
        /// </summary>
        public bool JudgeWinBetweenEntityList(List<LSPlayerTeam> teamListA, List<LSPlayerTeam> teamListB)
        {
            if (null == teamListA && null == teamListB)
                return false;
            long hpCurrA = 0, hpMaxA = 0, hpCurrB = 0, hpMaxB = 0;
            long valueA = 0, valueB = 0;
            long hpCurrATotal = 0, hpMaxATotal = 0, hpCurrBTotal = 0, hpMaxBTotal = 0, AUIDTotal = 0, BUIDTotal = 0;

            for (int i = 0; i < teamListA.Count; i++)
            {
                LSPlayerTeam listA = teamListA[i];
                List<LSEntity> members = listA.GetTeamMembers();
                for (int j = 0; j < members.Count; j++)
                {
                    LSEntity eA = members[j];
                    if (null == eA)
                        continue;

                    hpCurrA = eA.Attribute.GetAttr(AttrID.hpCur);
                    hpMaxA = eA.Attribute.GetAttr(AttrID.hpMax);

                    hpCurrATotal += hpCurrA;
                    hpMaxATotal += hpMaxA;
                    AUIDTotal += eA.PlayerGUID;
                }

            }
            // E.g. an ally side at 3000/4000 in total gives 7500.
            valueA = (long)(((float)hpCurrATotal / (float)hpMaxATotal) * 10000.0f);

            for (int i = 0; i < teamListB.Count; i++)
            {
                LSPlayerTeam listB = teamListB[i];
                List<LSEntity> members = listB.GetTeamMembers();
                for (int j = 0; j < members.Count; j++)
                {
                    LSEntity eB = members[j];
                    if (null == eB)
                        continue;
                    hpCurrB = eB.Attribute.GetAttr(AttrID.hpCur);
                    hpMaxB = eB.Attribute.GetAttr(AttrID.hpMax);

                    hpCurrBTotal += hpCurrB;
                    hpMaxBTotal += hpMaxB;

                    BUIDTotal += eB.PlayerGUID;
                }
            }
            valueB = (long)(((float)hpCurrBTotal / (float)hpMaxBTotal) * 10000.0f);

            if (valueA == valueB)
                return AUIDTotal < BUIDTotal;

            return valueA > valueB;
        }

        /// <summary>
        /// Same dropped-contact rule as the Kof judge: the dropper's side loses and the fight ends.
        /// </summary>
        protected override void Judge_ContantDroped(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_ContactDroped;
            result.allOver = true;

            if (null == data.curAllyTeam) return;
            if (null == data.curEnemyTeam) return;
            if (null == data.contantDroper) return;

            if (data.curAllyTeam.Contain(data.contantDroper))
            {
                result.allyWin = false;
            }

            if (data.curEnemyTeam.Contain(data.contantDroper))
            {
                result.allyWin = true;
            }
        }

        /// <summary>
        /// Exit gives back sFightResult.Clear unchanged in this mode.
        /// </summary>
        protected override void Judge_Exit(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }
    }

    /// <summary>
    /// Every hook returns sFightResult.Clear, so results for this mode carry only the Clear
    /// defaults.
    /// </summary>
    class LSJudge_Promotion : LSJudge
    {
        protected override void Judge_PlayerDead(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }

        protected override void Judge_TimeOver(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }

        protected override void Judge_ContantDroped(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }

        protected override void Judge_Exit(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }
    }

    /// <summary>
    /// Works like the Kof judge after a death, but it also reports the alive-hero counts of the
    /// current ally and enemy teams, and a timeout ends the match on pooled health over all teams.
    /// </summary>
    class LSJudge_Pvp : LSJudge
    {
        /// <summary>
        /// The alive-hero counts are read before the side lookup, so they are filled even when the
        /// dead entity can't be placed in either list.
        /// </summary>
        protected override void Judge_PlayerDead(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_EntityDead;

            if (null != data.curAllyTeam)
                data.curAllyTeam.GetAliveHeroNums(out result.allyAliveHeroNum);
            if (null != data.curEnemyTeam)
                data.curEnemyTeam.GetAliveHeroNums(out result.enemyAliveHeroNum);

            bool ally = false, enemy = false;
            LSPlayerTeam allyTeam, enemyTeam;

            if (LSJudge.IsInTeamList(data.allyTeamList, data.deader, out allyTeam))
            {
                ally = true;
                enemy = false;
            }

            if (LSJudge.IsInTeamList(data.enemyTeamList, data.deader, out enemyTeam))
            {
                ally = false;
                enemy = true;
            }

            if ((ally && enemy) || (!ally && !enemy))
            {
                LSLog.LogFilterError(LSLogTag.JUDGE, "胜负无法判断");
            }
            else
            {
                if (ally)
                {
                    result.allyWin = false;
                    result.winner = data.attacker;
                    result.loser = data.deader;

                    if (LSJudge.IsTeamMemberAllDead(allyTeam))
                    {
                        result.allOver = true;
                        result.replacer = null;
                    }
                    else
                    {
                        result.allOver = false;
                        result.replacer = LSJudge.GetNextTeamMember(allyTeam);
                    }
                }

                if (enemy)
                {
                    result.allyWin = true;
                    result.winner = data.attacker;
                    result.loser = data.deader;
                    if (LSJudge.IsTeamMemberAllDead(enemyTeam))
                    {
                        result.allOver = true;
                        result.replacer = null;
                    }
                    else
                    {
                        result.allOver = false;
                        result.replacer = LSJudge.GetNextTeamMember(enemyTeam);
                    }
                }
            }
        }

        /// <summary>
        /// Timeout always ends the match. Winner and loser are the current entities of the winning
        /// and losing current teams, or null where that team is missing.
        /// </summary>
        protected override void Judge_TimeOver(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_TimeOver;


            bool allyWin = LSJudge.JudgeWinBetweenEntityList(data.allyTeamList, data.enemyTeamList);

            result.allyWin = allyWin;
            result.winner = allyWin ? (null != data.curAllyTeam ? data.curAllyTeam.CurEntity : null) : (null != data.curEnemyTeam ? data.curEnemyTeam.CurEntity : null);
            result.loser = allyWin ? (null != data.curEnemyTeam ? data.curEnemyTeam.CurEntity : null) : (null != data.curAllyTeam ? data.curAllyTeam.CurEntity : null);
            result.allOver = true;
            result.replacer = null;

            if (null != data.curAllyTeam)
                data.curAllyTeam.GetAliveHeroNums(out result.allyAliveHeroNum);
            if (null != data.curEnemyTeam)
                data.curEnemyTeam.GetAliveHeroNums(out result.enemyAliveHeroNum);
        }

        /// <summary>
        /// Same dropped-contact rule as the Kof judge, plus alive-hero counts, which are filled
        /// only when all three null checks pass.
        /// </summary>
        protected override void Judge_ContantDroped(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_ContactDroped;
            result.allOver = true;

            if (null == data.curAllyTeam) return;
            if (null == data.curEnemyTeam) return;
            if (null == data.contantDroper) return;

            if (data.curAllyTeam.Contain(data.contantDroper))
            {
                result.allyWin = false;
            }

            if (data.curEnemyTeam.Contain(data.contantDroper))
            {
                result.allyWin = true;
            }

            data.curAllyTeam.GetAliveHeroNums(out result.allyAliveHeroNum);
            data.curEnemyTeam.GetAliveHeroNums(out result.enemyAliveHeroNum);
        }

        /// <summary>
        /// Uses data.contantDroper as the leaving player: the side whose current team contains it
        /// loses, and the current entities of the two teams are named loser and winner. A null
        /// reference returns early with allOver true and no winner set.
        /// </summary>
        protected override void Judge_Exit(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_Exit;
            result.allOver = true;

            if (null == data.curAllyTeam) return;
            if (null == data.curEnemyTeam) return;
            if (null == data.contantDroper) return;

            if (data.curAllyTeam.Contain(data.contantDroper))
            {
                result.allyWin = false;
                result.loser = data.curAllyTeam.CurEntity;
                result.winner = data.curEnemyTeam.CurEntity;
            }

            if (data.curEnemyTeam.Contain(data.contantDroper))
            {
                result.allyWin = true;
                result.loser = data.curEnemyTeam.CurEntity;
                result.winner = data.curAllyTeam.CurEntity;
            }
        }
    }

    /// <summary>
    /// Every hook returns sFightResult.Clear, so results for this mode carry only the Clear
    /// defaults.
    /// </summary>
    class LSJudge_Pvr : LSJudge
    {
        protected override void Judge_PlayerDead(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }

        protected override void Judge_TimeOver(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }

        protected override void Judge_ContantDroped(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }

        protected override void Judge_Exit(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
        }
    }
}
