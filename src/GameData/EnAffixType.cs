namespace GameData
{
    /// <summary>Whom a copy word (affix) buff goes to: the local heroes or the monsters.</summary>
    public enum EnAffixType
    {
        Local = 1,
        Monster = 2,
    }
}
