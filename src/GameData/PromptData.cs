namespace GameData
{
    /// <summary>
    /// Prompt texts shown to the player, kept in the language table under
    /// "key_PromptData_PromptDesc_" + the prompt's name.
    /// </summary>
    public static class PromptData
    {
        /// <summary>The text of the named prompt; its language key when the table has none.</summary>
        public static string GetPrompt(string name)
        {
            return ("key_PromptData_PromptDesc_" + name).GetLanguageStr();
        }
    }
}
