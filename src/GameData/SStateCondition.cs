namespace GameData
{
    /// <summary>
    /// A condition that starts a timed skill sequence: type 1 is HP, type 2 is the steady shield,
    /// met at or below value percent.
    /// </summary>
    public struct SStateCondition
    {
        public int type;
        public int value;
    }
}
