/*
 * Condition met when every configured buff id has hit at least its required number of times, as
 * counted in the root's beHitBuff. getDesc gives one progress line per buff, named from the buff
 * template table.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    class CopyExtraCond_BuffLayerNum : CopyExtraCond
    {
        Dictionary<int, int> dictTargetBuffNum = new Dictionary<int, int>();
        public CopyExtraCond_BuffLayerNum(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            // Needs at least 'type;id;count'. Fewer fields log an error and leave the dictionary
            // empty, and an empty dictionary makes isFinished return true.
            if (conditionItem.Length < 3)
            {
                LSLog.LogError("CopyExtraCond_BuffLayerNum condition param error");
                return;
            }
            // Reads id/count pairs from index 1, so '8;1001;3;1002;5' yields {1001:3, 1002:5}. A
            // repeated id makes Dictionary.Add throw.
            for (int i = 1; i < conditionItem.Length;)
            {
                dictTargetBuffNum.Add(int.Parse(conditionItem[i]), int.Parse(conditionItem[i + 1]));
                i = i + 2;
            }
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            bool finished = true;
            foreach (var item in dictTargetBuffNum)
            {
                // A buff id never recorded in beHitBuff counts as unmet, and the first unmet entry
                // ends the loop.
                if (root.beHitBuff.ContainsKey(item.Key) && root.beHitBuff[item.Key] >= item.Value)
                {

                }
                else
                {
                    finished = false;
                    break;
                }
            }

            return finished;
        }

        public override List<TargetCondDesc> getDesc(LSCopyOverCondition root, bool iswin)
        {
            if (desKey != "")
            {
                List<TargetCondDesc> lstDesc = new List<TargetCondDesc>();
                BuffTemplateData buffData = DataLayer.Instance.buffTemplateData;
                foreach (var item in dictTargetBuffNum)
                {
                    TargetCondDesc desc = new TargetCondDesc();
                    desc.desc = string.Format(desKey.GetLanguageStr(), buffData.GetBuffTemp(item.Key).strShowDescription.GetLanguageStr(), item.Value);
                    desc.value = root.beHitBuff.ContainsKey(item.Key) == true ? (root.beHitBuff[item.Key].ToString() + "/" + item.Value.ToString()) : ("0" + "/" + item.Value.ToString());
                    desc.isWinCond = iswin;
                    // The flag is for the whole condition, so every line shows the same value even
                    // when its own buff count is already met.
                    desc.finished = isFinished(root);

                    lstDesc.Add(desc);
                }
                return lstDesc;
            }

            return base.getDesc(root, iswin);
        }
    }
}
