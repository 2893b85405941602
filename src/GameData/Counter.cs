namespace GameData
{
    /// <summary>
    /// The name older code uses for LSCounter; it counts the same way.
    /// </summary>
    [DeepCopy.Snapshot]
    public class Counter : LSCounter
    {
        public Counter()
        {
        }

        public Counter(int frames) : base(frames)
        {
        }
    }
}
