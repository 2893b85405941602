namespace GameData
{
    /// <summary>
    /// Extra attribute ids, read through AttrID.
    /// </summary>
    public enum eExAttributeIndex
    {
        MonsterPos = 6000,
    }
}
