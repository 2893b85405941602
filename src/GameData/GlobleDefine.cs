namespace GameData
{
    /// <summary>
    /// Game-wide constants shared by logic and visuals.
    /// </summary>
    public static class GlobleDefine
    {
        /// <summary>
        /// "No skill": skill choosers return it when nothing can be cast. It is 0, the value of an
        /// empty hotkey slot: CreateFromScript_BattleData.PutHotkey fills a cleared slot only while
        /// it holds 0, and skill ids are positive.
        /// </summary>
        public const int SKL_INVALID = 0;

        /// <summary>
        /// Tolerance for comparing fractional values with zero.
        /// </summary>
        public const float EPSINON = 0.000001f;

        /// <summary>
        /// Effect played on a critical hit.
        /// </summary>
        public const string CritEffID = "EFF_baoji";

        /// <summary>
        /// Effect played when a frozen (trapped) target is hit.
        /// </summary>
        public const string FrozenHitEffID = "EFF_bingdong_beiji";

        /// <summary>
        /// Grid cells around a boss's cell where its drops may land, nearest first: the eight
        /// neighbours, then the ring two cells out.
        /// </summary>
        public static readonly Vector2_My[] bossDropPos = new Vector2_My[]
        {
            new Vector2_My(1, 0), new Vector2_My(-1, 0), new Vector2_My(0, 1), new Vector2_My(0, -1),
            new Vector2_My(1, 1), new Vector2_My(-1, 1), new Vector2_My(1, -1), new Vector2_My(-1, -1),
            new Vector2_My(2, 0), new Vector2_My(-2, 0), new Vector2_My(0, 2), new Vector2_My(0, -2),
            new Vector2_My(2, 1), new Vector2_My(-2, 1), new Vector2_My(2, -1), new Vector2_My(-2, -1),
            new Vector2_My(1, 2), new Vector2_My(-1, 2), new Vector2_My(1, -2), new Vector2_My(-1, -2),
            new Vector2_My(2, 2), new Vector2_My(-2, 2), new Vector2_My(2, -2), new Vector2_My(-2, -2),
        };
    }
}
