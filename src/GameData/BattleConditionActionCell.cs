using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// One configured action with the conditions that fire it.
    /// </summary>
    public class BattleConditionActionCell
    {
        public List<BattleConditionParam> conditionsParam = new List<BattleConditionParam>();
        public BattleActionParam actionParam;
    }
}
