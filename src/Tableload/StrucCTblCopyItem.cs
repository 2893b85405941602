namespace Tableload
{
    /// <summary>
    /// One row of the CopyItem table, keyed by the copy item id (also the id of its dropped
    /// entity's template): what the item is and how it is picked up and used.
    /// </summary>
    public class StrucCTblCopyItem
    {
        public string m_strName;
        /// <summary>Item type (EM_ItemType).</summary>
        public int m_nType;
        /// <summary>What using it does (CopyItemUseType).</summary>
        public int m_nUseType;
        public int m_nUseValue;
        public int m_nTakeOut;
        /// <summary>Used at once when picked up.</summary>
        public bool m_bAutoUse;
        /// <summary>Picked up when a hero walks onto it.</summary>
        public bool m_bTouchAutoPickup;
        /// <summary>The acting a hero plays to pick it up (LSEntityState_PickupItem).</summary>
        public string m_strPickUpShowName;
        /// <summary>The score a player gets for picking it up (LSGameScoreManager).</summary>
        public int m_nPickUpScore;
    }
}
