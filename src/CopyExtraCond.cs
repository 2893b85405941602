/*
 * Base for copy end conditions: ParseCondition takes the type from the first ';'-separated field,
 * then passes the whole string to OnParseCondition, where subclasses read their own fields from
 * index 1 on. isFinished and getDesc read counters from the LSCopyOverCondition root passed in,
 * and by default they return false and an empty list.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    public abstract class CopyExtraCond : LSBase
    {
        public string desKey;
        public int copyType = 0;
        public CopyExtraCond(LSGame game) :base(game)
        {

        }

        public void ParseCondition(string condition)
        {
            string[] conditionitem = condition.Split(';');
            if (conditionitem.Length > 0)
            {
                copyType = int.Parse(conditionitem[0]);
            }
            OnParseCondition(condition);
        }

        public virtual bool isFinished(LSCopyOverCondition root)
        {
            return false;
        }

        protected virtual void OnParseCondition(string condition)
        {

        }

        public virtual List<TargetCondDesc> getDesc(LSCopyOverCondition root, bool iswin)
        {
            return new List<TargetCondDesc>();
        }

    }

    public class TargetCondDesc
    {
        public string desc = "";
        public string value = "";
        public bool isWinCond = true;
        public bool finished = false;
    }
}
