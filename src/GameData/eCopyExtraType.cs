namespace GameData
{
    /// <summary>
    /// Extra conditions of a copy (dungeon), such as a time limit.
    /// </summary>
    public enum eCopyExtraType
    {
        COPY_EXTRA_TIME_COND = 0,
        GROUP_COPY_EXTRA_TIME_COND = 1,
        CopyExtraTypeExtra = 2,
        CopyExtraTypeStandard = 3,
    }
}
