using BattleLogic;

namespace GameData
{
    /// <summary>
    /// A countdown in logic frames. Update is called once a frame and returns true once the count
    /// has run out (on the n-th call after Reset(n), and on every call after that) until Reset
    /// starts a new count. A count of 0 runs out on the first Update.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSCounter : GFramework.ISnapshotData
    {
        private int m_nLeft;

        public LSCounter()
        {
        }

        public LSCounter(int frames)
        {
            Reset(frames);
        }

        public void Reset(int frames)
        {
            m_nLeft = frames;
        }

        public bool Update()
        {
            if (m_nLeft > 0)
                m_nLeft--;
            return m_nLeft <= 0;
        }

        public virtual void Overwrite(LSCounter other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            m_nLeft = other.m_nLeft;
            Overwrite_Custom(other);
        }

        public virtual void VerifyOverwrite(string path, LSCounter other)
        {
            if (m_nLeft != other.m_nLeft) OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_nLeft", path), m_nLeft.ToString(), other.m_nLeft.ToString());
        }
    }
}
