namespace GameData
{
    /// <summary>
    /// Sub types of copy items (BattleCopyItem.m_nSubType).
    /// </summary>
    public enum CopyItemSubType
    {
        Relic = 0,
    }
}
