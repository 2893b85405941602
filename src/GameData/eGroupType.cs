namespace GameData
{
    /// <summary>
    /// Group (play mode) types of a copy.
    /// </summary>
    public enum eGroupType
    {
        GT_TerSecrectArea = 0,
        GT_Tower = 1,
        GT_DistortedCopy = 2,
        Gt_PracticeCourt = 3,
        georgeopol_level = 4,
        ordinary_copy_level = 5,
        experience = 6,
        guide = 7,
    }
}
