namespace BattleLogic
{
    /// <summary>
    /// Kinds of values carried in damage data as plain numbers.
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// Five-element relation of attacker to target (LSFinalDamage.nRestraint): none (0), the
        /// attacker's element overcomes the target's, or the target's overcomes the attacker's.
        /// </summary>
        public enum Five_Factor_Restraint
        {
            NORMAL = 0,
            UPPERHAND = 1,
            DISADVANTAGE = 2,
        }
    }
}
