using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The group an entity belongs to: the survive group it counts in, the group type and its
    /// behaviours, the skill used when the group survives, and the wait before a revive.
    /// </summary>
    public class EntityGroupInfo
    {
        public int SurviveGroupId;
        public int GroupType;
        public int SurviveSkillId;
        public int WaitReviveTime;
        public List<GroupBehaviorType> listGroupBehaviorType;
    }
}
