namespace BattleLogic
{
    /// <summary>
    /// Behaviour-tree configuration read once for all battles; named among the types with static
    /// fields (SnapshotHelper.staticFieldTypes). The battle logic holds no members of it.
    /// </summary>
    public class BTBehaviorConfigData
    {
    }
}
