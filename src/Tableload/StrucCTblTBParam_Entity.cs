using System.Collections.Generic;

namespace Tableload
{
    /// <summary>
    /// One parameter set of the behaviour-tree parameter table: values by parameter name.
    /// </summary>
    public class StrucCTblTBParam_Entity
    {
        public Dictionary<string, string> m_hValues = new Dictionary<string, string>();

        /// <summary>The value as a number; 0 when missing or not a number.</summary>
        public int getIntValue(string key)
        {
            int value;
            string text;
            if (m_hValues.TryGetValue(key, out text) && int.TryParse(text, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>The value as text; "" when missing.</summary>
        public string getStringValue(string key)
        {
            string text;
            return m_hValues.TryGetValue(key, out text) ? text : "";
        }
    }
}
