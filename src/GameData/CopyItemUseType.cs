namespace GameData
{
    /// <summary>
    /// What a copy (dungeon) item does when used (m_nUseType).
    /// </summary>
    public enum CopyItemUseType
    {
        PRE_ENTITY_RECOVER = 0,
        RECOVER_ENERGY = 1,
        USE_SKILL = 2,
        CALL_COMMON_BUDDY = 3,
        PRE_CREATE_MASERY = 4,
        AttachBuff = 5,
    }
}
