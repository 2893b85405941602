namespace GameData
{
    /// <summary>How an invincible unit is shown: nType 1 draws an outline, 2 twinkles.</summary>
    public class GodConfig
    {
        public int nType = 1;
        public int nTwinkleID = -1;
        public LColor color = LColor.black;
        public float fOutline = 0.02f;
    }
}
