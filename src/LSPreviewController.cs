namespace BattleLogic
{
    /// <summary>
    /// The editor's preview of an entity outside a battle; not battle state, so the snapshot
    /// leaves it out (SnapshotHelper.IgnoreTypes). The battle logic holds no members of it.
    /// </summary>
    public class LSPreviewController
    {
    }
}
