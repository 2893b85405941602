/*
 * Defines two value structs used in fight resolution. sFightData gathers the inputs, such as both
 * team lists, the dead and attacking entities, the current teams and a reason, and sFightResult
 * carries the outcome. Each has a static Clear property that builds a fresh instance with null
 * references, false flags, zero counts and the None reason. Because they are structs, each read of
 * Clear yields an independent copy.
 */
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    public struct sFightData
    {
        public List<LSPlayerTeam> allyTeamList;  
        public List<LSPlayerTeam> enemyTeamList;
        public LSEntity deader;
        public LSEntity attacker;
        public LSPlayerTeam curAllyTeam;
        public LSPlayerTeam curEnemyTeam;
        public LSEntity contantDroper;
        public eResultReason reson;

        /// <summary>
        /// Every field is assigned by hand because a local struct must be fully assigned before it
        /// can be returned.
        /// </summary>
        public static sFightData Clear
        {
            get
            {
                sFightData data;
                data.allyTeamList = null;
                data.enemyTeamList = null;
                data.deader = null;
                data.attacker = null;
                data.curAllyTeam = null;
                data.curEnemyTeam = null;
                data.contantDroper = null;
                data.reson = eResultReason.eResultReason_None;
                return data;
            }
        }
    }

    public struct sFightResult
    {
        public LSEntity winner;
        public LSEntity loser;
        public LSEntity replacer;
        public bool allyWin;
        public bool allOver;
        public eResultReason reson;
        public int allyAliveHeroNum;
        public int enemyAliveHeroNum;

        /// <summary>
        /// Builds the default result of no winner, no loser, neither side's win nor all-over set,
        /// and zero alive heroes on both sides.
        /// </summary>
        public static sFightResult Clear
        {
            get
            {
                sFightResult result;
                result.winner = null;
                result.loser = null;
                result.replacer = null;
                result.allyWin = false;
                result.allOver = false;
                result.reson = eResultReason.eResultReason_None;
                result.allyAliveHeroNum = 0;
                result.enemyAliveHeroNum = 0;
                return result;              
            }
        }
    }
}
