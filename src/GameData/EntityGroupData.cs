using System.Collections.Generic;

namespace GameData
{
    /// <summary>Group behaviours (Table/EntityGroupData.xml) by group type.</summary>
    public class EntityGroupData
    {
        public Dictionary<int, List<GroupBehaviorType>> dictGroupBehavior = new Dictionary<int, List<GroupBehaviorType>>();

        /// <summary>The behaviours of a group type; an empty list when it has none.</summary>
        public List<GroupBehaviorType> GetEntityGroupBehavior(int groupType)
        {
            List<GroupBehaviorType> result;
            if (!dictGroupBehavior.TryGetValue(groupType, out result))
            {
                result = new List<GroupBehaviorType>();
            }
            return result;
        }
    }
}
