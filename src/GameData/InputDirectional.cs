namespace GameData
{
    /// <summary>
    /// A stick direction: move angles from angelMin to angelMax (degrees) map to id; a range with
    /// angelMax below angelMin wraps past 0.
    /// </summary>
    public class InputDirectional
    {
        public int id;
        public int angelMin;
        public int angelMax;
    }
}
