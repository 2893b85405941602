namespace GameData
{
    /// <summary>
    /// First ids of the per-skill-slot attribute blocks that buffs change; slot i is id + i.
    /// </summary>
    public enum eAttrID
    {
        /// <summary>Cooldown change by skill slot: the role_skill1_cd_start_base block.</summary>
        eAttrID_reducedCDSort = AttrID.role_skill1_cd_start_base,
        /// <summary>Cost change by skill slot.</summary>
        eAttrID_reduceCostSort = 1150,
    }
}
