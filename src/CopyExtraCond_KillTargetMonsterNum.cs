/*
 * Condition met when each configured monster id has reached its own kill count in the root's
 * dictDeadMonster, and kills of other monsters don't count. getDesc names each monster from the
 * entity template table and shows its 'killed/required' progress.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class CopyExtraCond_KillTargetMonsterNum : CopyExtraCond
    {
        Dictionary<int, int> dictTargetID = new Dictionary<int, int>();
        public CopyExtraCond_KillTargetMonsterNum(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            // At least 'type;id;count' is needed. With fewer fields an error is logged and
            // dictTargetID stays empty, which isFinished treats as met.
            if (conditionItem.Length < 3)
            {
                LSLog.LogError("CopyExtraCond_KillTargetMonsterNum condition param error");
                return;
            }
            // The pairs follow the type field, so '5;2001;1;2002;4' gives {2001:1, 2002:4}. A
            // repeated monster id throws from Dictionary.Add.
            for (int i = 1; i < conditionItem.Length;)
            {
                dictTargetID.Add(int.Parse(conditionItem[i]), int.Parse(conditionItem[i + 1]));
                i = i + 2;
            }
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            bool finished = true;
            foreach (var item in dictTargetID)
            {
                // An id not yet in dictDeadMonster is treated as zero kills and fails the check.
                if (root.dictDeadMonster.ContainsKey(item.Key) && root.dictDeadMonster[item.Key] >= item.Value)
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
                EntityTempData entitydata = DataLayer.Instance.entityTempData;
                foreach (var item in dictTargetID)
                {
                    TargetCondDesc desc = new TargetCondDesc();
                    desc.desc = string.Format(desKey.GetLanguageStr(), entitydata.GetEntityTempByID(item.Key).strName.GetLanguageStr(), item.Value);
                    // Missing ids show as '0/required'. The finished flag below is for the whole
                    // condition, not for this monster alone.
                    desc.value = root.dictDeadMonster.ContainsKey(item.Key) == true ? (root.dictDeadMonster[item.Key].ToString() + "/" + item.Value.ToString()) : ("0" + "/" + item.Value.ToString());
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
