namespace GameData
{
    /// <summary>
    /// Data shared by every battle and never changed by one (tables loaded once); the snapshot
    /// leaves it out (SnapshotHelper.IgnoreTypes). The battle logic holds no members of it.
    /// </summary>
    public class StaticData
    {
    }
}
