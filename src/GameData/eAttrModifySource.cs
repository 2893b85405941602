namespace GameData
{
    /// <summary>
    /// Reasons under which attribute changes are kept (LSAttribute uses 0 for the base values,
    /// 1 for buff attributes and 5 for condition/action attributes).
    /// </summary>
    public enum eAttrModifySource
    {
        /// <summary>Changes that buffs make one by one (skill cooldown and cost reductions).</summary>
        eAttrMS_Buffer = 2,
    }
}
