/*
 * Judges two-versus-two free fights, where each side can hold several teams and a death ends the
 * match only when a whole side has no alive heroes left. Deaths are judged by summing alive-hero
 * counts over every team in each list. Timeout, dropped contact and exit follow the same rules as
 * the single-team Pvp judge, and they read counts and current entities from the current teams
 * only.
 */
using GameData;

namespace BattleLogic
{
    class LSJudge_Pvp_2v2 : LSJudge
    {
        /// <summary>
        /// Winner and loser are always the attacker and the dead entity, and allOver starts false.
        /// Alive heroes are totalled across every team of each side. Example: ally teams with 1 and
        /// 0 alive give 1 and enemy teams with 0 and 0 give 0, so the ally side wins and the match
        /// ends.
        /// </summary>
        protected override void Judge_PlayerDead(ref sFightData data, out sFightResult result)
        {
            result = sFightResult.Clear;
            result.reson = eResultReason.eResultReason_EntityDead;
            result.winner = data.attacker;
            result.loser = data.deader;
            result.replacer = null;
            result.allOver = false;

            int allyHeroNum = 0;
            int enemyHeroNum = 0;

            foreach (LSPlayerTeam team in data.allyTeamList)
            {
                int num = 0;
                team.GetAliveHeroNums(out num);
                allyHeroNum += num;
            }
            result.allyAliveHeroNum = allyHeroNum;

            foreach (LSPlayerTeam team in data.enemyTeamList)
            {
                int num = 0;
                team.GetAliveHeroNums(out num);
                enemyHeroNum += num;
            }
            result.enemyAliveHeroNum = enemyHeroNum;

            // A side with no alive heroes left loses and ends the match.
            if (result.allyAliveHeroNum <= 0)
            {
                result.allyWin = false;
                result.allOver = true; 
            }

            // The enemy check runs second, so if both totals hit zero in the same judgment the
            // ally side is recorded as winner.
            if (result.enemyAliveHeroNum <= 0)
            {
                result.allyWin = true;
                result.allOver = true;
            }
        }

        /// <summary>
        /// Pooled health across all teams of both sides picks the winner, but the reported alive
        /// counts come from the current teams only, not the summed totals used in Judge_PlayerDead.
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
        /// The dropper's side loses and the match ends; the alive counts are filled only when all
        /// three null checks pass.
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
        /// The current team containing contantDroper loses, and the two current entities become
        /// loser and winner.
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
}
