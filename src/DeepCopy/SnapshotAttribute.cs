using System;

namespace DeepCopy
{
    /// <summary>
    /// Marks a class or struct whose fields take part in snapshots: SnapshotUtils captures and
    /// restores the fields of marked types (and of ISnapshotable and ISnapshotData types); objects
    /// of unmarked classes are left as they are. Derived classes inherit the mark.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true, AllowMultiple = false)]
    public class SnapshotAttribute : Attribute
    {
    }
}
