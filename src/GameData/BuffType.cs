namespace GameData
{
    /// <summary>
    /// Buff types (BuffTemplate.nBuffType) that the code names.
    /// </summary>
    public enum BuffType
    {
        IMMUNE = 0,
        IMMUNE_2 = 1,
    }
}
