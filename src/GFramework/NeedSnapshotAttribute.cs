using System;

namespace GFramework
{
    /// <summary>
    /// Selects the fields a class snapshots. When a class marks any field with it, SnapshotUtils
    /// captures and restores only the marked fields of that class; other fields (for example one
    /// that aliases an element of a marked array) keep their references across a restore.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class NeedSnapshotAttribute : Attribute
    {
    }
}
