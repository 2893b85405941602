using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// One extra win or lose target of a copy: a group of conditions parsed from one entry of the
    /// copy table, met only when all of them are.
    /// </summary>
    public class CopyTargetCondition
    {
        public List<CopyExtraCond> conds = new List<CopyExtraCond>();

        public void AddCondition(CopyExtraCond cond)
        {
            conds.Add(cond);
        }

        /// <summary>
        /// Whether every condition is met; an empty group never is.
        /// </summary>
        public bool isFinished(LSCopyOverCondition root)
        {
            if (conds.Count == 0)
                return false;
            for (int i = 0; i < conds.Count; i++)
            {
                if (!conds[i].isFinished(root))
                    return false;
            }
            return true;
        }
    }
}
