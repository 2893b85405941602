/*
 * Condition met when every configured monster id appears in the root's lstDeadMonsters list.
 * getDesc lists each target by its template name, with no count.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    class CopyExtraCond_TargetDead : CopyExtraCond
    {
        List<int> lstTargetID = new List<int>();
        public CopyExtraCond_TargetDead(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            // Needs the type plus at least one id. Otherwise it logs an error and the empty list
            // makes isFinished true.
            if(conditionItem.Length < 2)
            {
                LSLog.LogError("CopyExtraCond_Target condition param error");
                return;
            }

            // Every field after the type is one id, so '1;3001;3002' targets 3001 and 3002.
            // Duplicates are kept and checked twice.
            for(int i = 1; i < conditionItem.Length; i++)
            {
                lstTargetID.Add(int.Parse(conditionItem[i]));
            }
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            for(int i = 0; i < lstTargetID.Count; i++)
            {
                // The int id is widened to long to match the list's element type, and one missing
                // target returns false at once.
                if(!root.lstDeadMonsters.Contains(lstTargetID[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override List<TargetCondDesc> getDesc(LSCopyOverCondition root, bool iswin)
        {
            if (desKey != "")
            {
                List<TargetCondDesc> lstDesc = new List<TargetCondDesc>();
                EntityTempData entitydata = DataLayer.Instance.entityTempData;
                foreach (var item in lstTargetID)
                {
                    TargetCondDesc desc = new TargetCondDesc();
                    desc.desc = string.Format(desKey.GetLanguageStr(), entitydata.GetEntityTempByID(item).strName.GetLanguageStr());
                    // This kind has no progress count, so value stays empty.
                    desc.value = "";
                    desc.isWinCond = iswin;
                    desc.finished = isFinished(root);

                    lstDesc.Add(desc);
                }
                return lstDesc;
            }

            return base.getDesc(root, iswin);
        }
    }
}
