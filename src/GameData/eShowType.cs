namespace GameData
{
    /// <summary>
    /// What a scenario actor shows as.
    /// </summary>
    public enum eShowType
    {
        Hero = 0,
    }
}
