/*
 * Condition met once the root's total hit count beHitNum reaches a configured number, with a
 * single progress line for display.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class CopyExtraCond_BeHitNum : CopyExtraCond
    {
        public int targetNum = 0;
        public CopyExtraCond_BeHitNum(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            // Expects at least 'type;count'. With fewer fields it logs an error and leaves
            // targetNum at 0, so isFinished is true whenever beHitNum is 0 or more.
            if (conditionItem.Length < 2)
            {
                LSLog.LogError("CopyExtraCond_BeHitNum condition param error");
                return;
            }
            targetNum = int.Parse(conditionItem[1]);
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            return root.beHitNum >= targetNum;
        }

        public override List<TargetCondDesc> getDesc(LSCopyOverCondition root, bool iswin)
        {
            if (desKey != "")
            {
                List<TargetCondDesc> lstDesc = new List<TargetCondDesc>();
                TargetCondDesc desc = new TargetCondDesc();
                desc.desc = string.Format(desKey.GetLanguageStr(), targetNum);
                // Progress reads 'hits/target', so 4 hits toward 10 gives "4/10".
                desc.value = root.beHitNum.ToString() + "/" + targetNum.ToString();
                desc.isWinCond = iswin;
                desc.finished = isFinished(root);

                lstDesc.Add(desc);
                return lstDesc;
            }

            return base.getDesc(root, iswin);
        }
    }
}
