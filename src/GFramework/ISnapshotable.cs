namespace GFramework
{
    /// <summary>
    /// An object that can write its state into a byte buffer and read it back. Both calls start at
    /// offset and advance it past what they wrote or read, so several objects can share one
    /// buffer when they are restored in the order they were captured.
    /// </summary>
    public interface ISnapshotable
    {
        void CaptureSnapshot(byte[] buffer, ref int offset);

        void RestoreSnapshot(byte[] buffer, ref int offset);
    }
}
