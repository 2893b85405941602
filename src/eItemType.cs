namespace BattleLogic
{
    /// <summary>
    /// Item types (BattleCopyItem.m_nType) beyond the drop kinds of GameData.EM_ItemType (0-13):
    /// a package that gives its team points when picked up.
    /// </summary>
    public enum eItemType
    {
        PACKAGE_TEAMPOINT = 14,
    }
}
