namespace GameData
{
    /// <summary>
    /// Text styles of the client's UI: the rich-text colours (hex RRGGBB, no '#') of item names
    /// by item quality, from 0 (common, white) up to 5 (red).
    /// </summary>
    public static class FWFontStyle
    {
        public static readonly string[] FontUGUIColors = { "FFFFFF", "3BE03B", "3B9BFF", "C35CFF", "FF9A2E", "FF3B3B" };
    }
}
