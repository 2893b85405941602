/*
 * Condition met when the root's dictGetItem shows at least the required amount for every
 * configured item id. getDesc gives each item's localized name and its 'got/required' progress.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class CopyExtraCond_GetItemNum : CopyExtraCond
    {
        Dictionary<int, int> dictTargetItemNum = new Dictionary<int, int>();
        public CopyExtraCond_GetItemNum(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            // Fewer than 'type;id;count' fields log an error and leave dictTargetItemNum empty, so
            // isFinished returns true.
            if (conditionItem.Length < 3)
            {
                LSLog.LogError("CopyExtraCond_GetItemNum condition param error");
                return;
            }
            // Each id/amount pair follows the type field, so '6;50;2;60;1' yields {50:2, 60:1}.
            // Dictionary.Add throws on a repeated item id.
            for (int i = 1; i < conditionItem.Length; )
            {
                dictTargetItemNum.Add(int.Parse(conditionItem[i]), int.Parse(conditionItem[i + 1]));
                i = i + 2;
            }
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            bool finished = true;
            foreach(var item in dictTargetItemNum)
            {
                // Items never collected have no key and count as unmet, and the first unmet item
                // stops the scan.
                if( root.dictGetItem.ContainsKey(item.Key) && root.dictGetItem[item.Key] >= item.Value)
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
            if(desKey != "")
            {
                List<TargetCondDesc> lstDesc = new List<TargetCondDesc>();
                foreach (var item in dictTargetItemNum)
                {
                    TargetCondDesc desc = new TargetCondDesc();

                    // A fresh ItemData loaded from the id supplies m_strName for the text.
                    ItemData itemData = new ItemData();
                    itemData.m_nItemID = item.Key;
                    itemData.UpdateItemData(false);

                    desc.desc = string.Format(desKey.GetLanguageStr(), itemData.m_strName.GetLanguageStr(), item.Value);
                    desc.value = root.dictGetItem.ContainsKey(item.Key) == true ? (root.dictGetItem[item.Key].ToString()+"/"+item.Value.ToString()) : ("0"+"/" +item.Value.ToString());
                    desc.isWinCond = iswin;
                    // Each line gets the same whole-condition flag, regardless of this item's own
                    // count.
                    desc.finished = isFinished(root);

                    lstDesc.Add(desc);
                }
                return lstDesc;
            }

            return base.getDesc(root, iswin);
        }
    }
}
