namespace GameData
{
    /// <summary>
    /// How a buff attribute parameter is applied.
    /// </summary>
    public enum eAttrParType
    {
    }
}
