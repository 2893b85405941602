namespace GameData
{
    /// <summary>
    /// Generating (相生) relation between two elements.
    /// </summary>
    public enum FiveEleBornRelation
    {
        BORN_RELATION_NON = 0,
        BORN_RELATION_EQUAL = 1,
        BORN_RELATION_BE_BORNED = 2,
        BORN_RELATION_BE_RESTRAINED = 3,
    }
}
