namespace BattleLogic
{
    /// <summary>
    /// Event hooks of the battle objects (added with +=, removed with -=, called like a method).
    /// Snapshots leave them out (SnapshotHelper.IgnoreTypes).
    /// </summary>
    public delegate void LSDelegate();

    public delegate void LSDelegate<T>(T arg1);

    public delegate void LSDelegate<T, U>(T arg1, U arg2);

    public delegate void LSDelegate<T, U, V>(T arg1, U arg2, V arg3);
}
