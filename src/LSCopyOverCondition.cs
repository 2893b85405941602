/*
 * Holds the battle counters that the CopyExtraCond subclasses read in isFinished and getDesc:
 * player entries, item and kill counts per id, dead monster ids, the hit total and per-buff hit
 * counts. ActiveScene is left to subclasses, and the two CopyTargetCondition lists start null
 * until they are assigned.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    public abstract class LSCopyOverCondition : LSBase
    {
        public abstract void ActiveScene(int sceneID);
        public List<CopyTargetCondition> lstCopyExtraWinCond = null;
        public List<CopyTargetCondition> lstCopyExtraLoseCond = null;

        public List<long> lstAllKillPlayerBuddyID = new List<long>();
        public Dictionary<int, int> dictGetItem = new Dictionary<int, int>();             //获得某物品数量
        /// <summary>
        /// Holds long ids, and CopyExtraCond_TargetDead looks up its int target ids here.
        /// </summary>
        public List<long> lstDeadMonsters = new List<long>();
        public List<long> lstDeadEntity = new List<long>();
        public Dictionary<int, int> dictDeadMonster = new Dictionary<int, int>();       //击杀某个怪物的数量
        public int beHitNum = 0;                                                        //被击中的总次数
        public Dictionary<int, int> beHitBuff = new Dictionary<int, int>();             //被击中某类buff的次数
        public List<CopyExtraConditonType> allWinConditionType = new List<CopyExtraConditonType>();
        public List<CopyExtraConditonType> allLoseConditionType = new List<CopyExtraConditonType>();
        public LSCopyOverCondition(LSGame game) : base(game)
        {

        }
    }
}
