/*
 * Reads a list of target entity IDs from a semicolon-separated condition string and reports the
 * condition met only when every listed ID is in the root's dead-entity list. It also builds one
 * localized description entry per target.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    //目标死亡(需要在副本结束时所有目标都死亡)
    public class CopyExtraCond_TargetEntityDead : CopyExtraCond
    {
        List<int> lstTargetID = new List<int>();

        public CopyExtraCond_TargetEntityDead(LSGame game)
            : base(game)
        {

        }

        protected override void OnParseCondition(string condition)
        {
            /*
             * target_ent_dead;target
             * /;号前面的是条件在堆栈中的名字，后面的是描述，用文案Key,逗号分隔代表多个目标
             */
            string[] datas = condition.Split(';');
            // With fewer than two parts no IDs are added, so the list stays empty and isFinished
            // returns true on its empty loop.
            if(datas.Length < 2)
            {
                LSLog.LogError("CopyExtraCond_Target condition param error");
                return;
            }
            // Part 0 is the condition's name and is skipped; each later part must be an integer,
            // since int.Parse throws otherwise. For example, "target_ent_dead;101;102" yields
            // targets 101 and 102.
            for (int i = 1; i < datas.Length; i++)
            {
                lstTargetID.Add(int.Parse(datas[i]));
            }
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            for (int i = 0; i < lstTargetID.Count; i++)
            {
                if (!root.lstDeadEntity.Contains(lstTargetID[i]))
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
                List<TargetCondDesc> descList = new List<TargetCondDesc>();
                EntityTempData entityData = DataLayer.Instance.entityTempData;
                foreach (int lt in lstTargetID)
                {
                    TargetCondDesc cond = new TargetCondDesc();
                    // desKey's localized text is a format pattern whose {0} receives the target
                    // template's localized name.
                    cond.desc = string.Format(desKey.GetLanguageStr(), entityData.GetEntityTempByID(lt).strName.GetLanguageStr());
                    cond.value = "";
                    cond.isWinCond = iswin;
                    // Every entry gets the same value, because isFinished checks all targets
                    // together rather than this one.
                    cond.finished = isFinished(root);
                    descList.Add(cond);
                }
                return descList;
            }
            return base.getDesc(root, iswin);
        }
    }
}
