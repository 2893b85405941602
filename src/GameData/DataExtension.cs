using BattleLogic;

namespace GameData
{
    /// <summary>Small helpers over the loaded data.</summary>
    public static class DataExtension
    {
        /// <summary>The text of a language key; the key itself when the language table has none.</summary>
        public static string GetLanguageStr(this string key)
        {
            string value = key;
            if (DataLayer.Instance != null && DataLayer.Instance.languageData != null)
                DataLayer.Instance.languageData.GetLanguageTextValue(key, ref value);
            return value;
        }

        /// <summary>Copies src into dst (a new key frame when dst is null) and returns it.</summary>
        public static KeyFrame Copy(KeyFrame dst, KeyFrame src)
        {
            if (dst == null) dst = new KeyFrame();
            dst.CopyFrom(src);
            return dst;
        }
    }
}
