namespace BattleLogic
{
    /// <summary>
    /// Hands out the ids of entities a world makes itself (missiles, auras, drops): -1, -2, ...
    /// Negative, so they never meet the positive ids that come from the seed and the scene data
    /// (SnapshotHelper and LSGame treat negative BuddyIDs as world-made). ResetGuid at the start
    /// of a battle makes every client hand out the same ids.
    /// </summary>
    [DeepCopy.Snapshot]
    public class GuidMaker : GFramework.ISnapshotData
    {
        private long m_nLastGuid;

        /// <summary>
        /// The next id; each read uses one up.
        /// </summary>
        public long GUID
        {
            get { return --m_nLastGuid; }
        }

        public void ResetGuid()
        {
            m_nLastGuid = 0;
        }

        public virtual void Overwrite(GuidMaker other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            m_nLastGuid = other.m_nLastGuid;
            Overwrite_Custom(other);
        }

        public virtual void VerifyOverwrite(string path, GuidMaker other)
        {
            if (m_nLastGuid != other.m_nLastGuid) OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_nLastGuid", path), m_nLastGuid.ToString(), other.m_nLastGuid.ToString());
        }
    }
}
