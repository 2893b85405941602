namespace GameData
{
    /// <summary>
    /// Skill attribute modifications made by buffs.
    /// </summary>
    public enum eAttrModifyType
    {
        eAttrMT_ReduceCDSort = 0,
        eAttrMT_ReduceCostSort = 1,
    }
}
