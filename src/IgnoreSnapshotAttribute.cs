using System;

namespace BattleLogic
{
    /// <summary>
    /// The battle code's name for DeepCopy.IgnoreSnapshotAttribute, for files that do not import
    /// DeepCopy. It derives from it, so snapshot code that looks for the DeepCopy attribute finds
    /// this one too.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class IgnoreSnapshotAttribute : DeepCopy.IgnoreSnapshotAttribute
    {
    }
}
