namespace GameData
{
    /// <summary>What a group of monsters does together (EntityGroupData by group type).</summary>
    public enum GroupBehaviorType
    {
        /// <summary>The group lives while any member lives.</summary>
        GroupSurvive = 1,
        /// <summary>Members check the group's deaths.</summary>
        CheckDead = 2,
    }
}
