namespace GameData
{
    /// <summary>
    /// Element of an entity gift or weakness.
    /// </summary>
    public enum ElementType
    {
        ELEMENT_NONE = 0,
    }
}
