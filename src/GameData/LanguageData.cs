using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameData
{
    /// <summary>Display texts (Table/LanguageData.xml) by language key, and small text helpers.</summary>
    public class LanguageData
    {
        public Dictionary<string, string> dictText = new Dictionary<string, string>();

        /// <summary>Sets value to the key's text and returns true; leaves value as it is for an unknown key.</summary>
        public bool GetLanguageTextValue(string key, ref string value)
        {
            string text;
            if (key != null && dictText.TryGetValue(key, out text))
            {
                value = text;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills "{0}", "{1}", … of a label with the arguments; a label that is a language key is
        /// replaced by its text first.
        /// </summary>
        public string FormatLabel(string label, params object[] args)
        {
            if (string.IsNullOrEmpty(label))
            {
                return "";
            }
            string format = label;
            GetLanguageTextValue(label, ref format);
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>Joins the parts' texts with nothing between them.</summary>
        public string AppendString(object[] parts)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] != null)
                {
                    builder.Append(System.Convert.ToString(parts[i], CultureInfo.InvariantCulture));
                }
            }
            return builder.ToString();
        }
    }
}
