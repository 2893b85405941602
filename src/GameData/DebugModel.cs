namespace GameData
{
    /// <summary>
    /// Debug switches the client's debug menu sets; all off in a normal battle.
    /// </summary>
    public static class DebugModel
    {
        /// <summary>
        /// Damage is not applied, so nothing dies.
        /// </summary>
        public static bool bNoKill = false;

        /// <summary>
        /// In the practice copy, skills cost nothing.
        /// </summary>
        public static bool bPracticeZeroConsume = false;
    }
}
