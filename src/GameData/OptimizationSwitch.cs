namespace GameData
{
    /// <summary>
    /// Switches between two ways of running the same logic.
    /// </summary>
    public static class OptimizationSwitch
    {
        /// <summary>
        /// Animation layers and attack boxes are advanced by their Update_Opt step. Off, they are
        /// not advanced at all, so it stays on.
        /// </summary>
        public static bool cpu_caculate = true;

        /// <summary>
        /// Damage bookkeeping dictionaries come from DicPool and are made only when first needed,
        /// instead of being allocated for every damage.
        /// </summary>
        public static bool gc_type = false;
    }
}
