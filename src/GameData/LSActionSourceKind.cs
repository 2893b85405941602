namespace GameData
{
    /// <summary>
    /// Source kinds of a condition/action container, as the int kept in its triggerSourceKind.
    /// </summary>
    public static class LSActionSourceKind
    {
        /// <summary>The container belongs to a buff.</summary>
        public const int Buff = 1;
        /// <summary>The container belongs to a skill.</summary>
        public const int Skill = 2;
    }
}
