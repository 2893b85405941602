namespace GameData
{
    /// <summary>
    /// The five elements 金木水火土; config nFiveElements holds these values.
    /// </summary>
    public enum FiveElements
    {
        FIVE_ELEMENTS_UNKNOWN = -1,
        FIVE_ELEMENTS_NONE = 0,
        FIVE_ELEMENTS_JIN = 1,
        FIVE_ELEMENTS_MU = 2,
        FIVE_ELEMENTS_SHUI = 3,
        FIVE_ELEMENTS_HUO = 4,
        FIVE_ELEMENTS_TU = 5,
        METAL = 1,
        WOOD = 2,
        WATER = 3,
        FIRE = 4,
        EARTH = 5,
    }
}
