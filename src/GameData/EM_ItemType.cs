namespace GameData
{
    /// <summary>
    /// Types of drop items (BattleCopyItem.m_nType).
    /// </summary>
    public enum EM_ItemType
    {
        ET_DropItem_COIN = 0,
        ET_DropItem_EXP = 1,
        ET_DropItem_CAMPFIRE = 2,
        ET_DropItem_EXP_Limit = 3,
        ET_DropItem_DropGold = 4,
        ET_DropItem_PickBySelf = 5,
        ET_DropItem_GoldBlessing = 6,
        ET_DropItem_OBox = 7,
        ET_DropItem_ActorStone = 8,
        ET_DropItem_GodSpiritBox = 9,
        ET_DropItem_Power = 10,
        ET_DropItem_SkillBook = 11,
        ET_DropItem_HeroPiece = 12,
        ET_DropItem_DevilCollect = 13,
    }
}
