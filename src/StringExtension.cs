namespace BattleLogic
{
    /// <summary>
    /// String helpers used on table fields that may be missing.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// True when the string is null or "" (a field left empty in the table).
        /// </summary>
        public static bool IsEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }
    }
}
