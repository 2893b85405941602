namespace GameData
{
    /// <summary>One skill of an AI action list and its weight (configured as "skillid;probability").</summary>
    public class BehaviorActionData
    {
        public int skillid;
        /// <summary>Relative weight in a weighted random pick.</summary>
        public int Probability;
    }
}
