using System;

namespace DeepCopy
{
    /// <summary>
    /// Leaves a field or property out of snapshots: SnapshotUtils neither captures nor restores
    /// it, so after a restore it keeps the value the object already had.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class IgnoreSnapshotAttribute : Attribute
    {
    }
}
