namespace GameData.DataDef.buff_effect_refactor
{
    /// <summary>
    /// Named placeholders of a buff description that are not attribute ids.
    /// </summary>
    public static class ParseField
    {
        /// <summary>The buff's internal cooldown, in frames.</summary>
        public const string CD = "CD";
        /// <summary>The buff's tick interval, in frames.</summary>
        public const string GapTime = "GapTime";
        /// <summary>The buff's duration, in seconds.</summary>
        public const string DurTime = "DurTime";
    }
}
