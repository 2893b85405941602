using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The condition/action cells a buff or skill runs; each becomes a runtime cell.
    /// </summary>
    public class BattleConditionActionData
    {
        public List<BattleConditionActionCell> BattleConditionActions = new List<BattleConditionActionCell>();
    }
}
