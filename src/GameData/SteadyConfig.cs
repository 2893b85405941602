namespace GameData
{
    /// <summary>
    /// How steadiness (霸体) shows: its type (1 twinkles), the colour and outline, and the twinkle.
    /// </summary>
    public class SteadyConfig
    {
        public int nType;
        public LColor color;
        public float fOutline;
        public int nTwinkleID;
    }
}
