/*
 * Condition met when the total of all kills in the root's dictDeadMonster, across every monster
 * id, reaches a configured number.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class CopyExtraCond_KillMonsterNum : CopyExtraCond
    {
        int targetNum = 0;
        public CopyExtraCond_KillMonsterNum(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            // With fewer than 'type;count' fields it logs an error and targetNum stays 0, so a
            // kill total of 0 or more already counts as finished.
            if(conditionItem.Length < 2)
            {
                LSLog.LogError("CopyExtraCond_KillMonsterNum condition param error");
                return;
            }
            targetNum = int.Parse(conditionItem[1]);
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            int killNum = 0;
            var data = root.dictDeadMonster;
            // Sums the per-id counts, so {101:2, 205:3} gives 5, which meets a target of 5.
            foreach (var item in data)
            {
                killNum += item.Value;
            }

            return killNum >= targetNum;
        }

        public override List<TargetCondDesc> getDesc(LSCopyOverCondition root, bool iswin)
        {
            if (desKey != "")
            {
                List<TargetCondDesc> lstDesc = new List<TargetCondDesc>();
                TargetCondDesc desc = new TargetCondDesc();
                desc.desc = string.Format(desKey.GetLanguageStr(), targetNum);
                // Repeats the same sum as isFinished to build the 'kills/target' text, such as
                // "5/8".
                int killNum = 0;
                var data = root.dictDeadMonster;
                foreach (var item in data)
                {
                    killNum += item.Value;
                }
                desc.value = killNum.ToString()+"/"+ targetNum.ToString();
                desc.isWinCond = iswin;
                desc.finished = isFinished(root);

                lstDesc.Add(desc);
                return lstDesc;
            }

            return base.getDesc(root, iswin);
        }
    }
}
