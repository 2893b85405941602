namespace GFramework
{
    /// <summary>
    /// Base for plain data held by snapshotted objects. Each subclass copies its own fields in an
    /// Overwrite(other) method and calls Overwrite_Custom(other) last; a subclass overrides
    /// Overwrite_Custom for what the field copy cannot do (rebinding references and the like).
    /// </summary>
    public class ISnapshotData
    {
        /// <summary>
        /// OverwriteManager.HasOverwrite for this object: true when it was already overwritten in
        /// this pass, so Overwrite returns at once.
        /// </summary>
        public bool HasOverwrite()
        {
            return BattleLogic.OverwriteManager.HasOverwrite(this);
        }

        /// <summary>
        /// The same check as HasOverwrite(), as a property.
        /// </summary>
        public bool IsOverwrote
        {
            get { return HasOverwrite(); }
        }

        /// <summary>
        /// Hook run at the end of Overwrite. Nothing to do in the base.
        /// </summary>
        public virtual void Overwrite_Custom(ISnapshotData other)
        {
        }
    }
}
