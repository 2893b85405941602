// Stands in for the behaviac runtime's behaviac.Utils: helpers of the generated method classes.
namespace behaviac
{
    public static class Utils
    {
        /// <summary>
        /// The agent a member call runs on. Trees here only name "Self" (or nothing), the agent
        /// running the tree; the stand-in has no named agent instances, so any other name gives
        /// null.
        /// </summary>
        public static Agent GetParentAgent(Agent self, string instance)
        {
            if (string.IsNullOrEmpty(instance) || instance == "Self")
                return self;
            return null;
        }
    }
}
