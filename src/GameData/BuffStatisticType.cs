namespace GameData
{
    /// <summary>
    /// When a skill-cd buff takes its value (buff parameter 2).
    /// </summary>
    public enum BuffStatisticType
    {
        RightNow = 0,
        LastTime = 1,
    }
}
