namespace GameData
{
    /// <summary>
    /// How a number changes a value: flat, percent/ratio, or by frames.
    /// </summary>
    public enum GameValueType
    {
        Value = 0,
        Percent = 1,
        Ratio = 2,
        PROPORTION = 3,
        eValueTypeRateValue = 4,
        EModifyByFrame = 5,
    }
}
