using System.Collections.Generic;
using System.Globalization;

namespace GameData
{
    /// <summary>
    /// How attributes are scaled and shown (Table/AttrExchangeData.xml): ratio bases, the divisor
    /// from stored to real value, and names.
    /// </summary>
    public class AttrExchangeData
    {
        /// <summary>Settings of one attribute.</summary>
        public class AttrExchange
        {
            /// <summary>The base a ratio attribute is counted against, e.g. 10000 for ten-thousandths.</summary>
            public int ratioBase = DefaultRatioBase;
            /// <summary>Stored value divided by this is the real value, e.g. 100 for a percent stored in hundredths.</summary>
            public int divisor = 1;
            /// <summary>The real value is a percentage.</summary>
            public bool isPercent;
            /// <summary>Language key or text of the full name.</summary>
            public string name = "";
            /// <summary>Language key or text of the short name.</summary>
            public string shortName = "";
        }

        public const int DefaultRatioBase = 10000;

        public Dictionary<AttrID, AttrExchange> dictAttr = new Dictionary<AttrID, AttrExchange>();

        /// <summary>Ratio base of the attribute; 10000 when not configured.</summary>
        public int GetAttrRatioBase(AttrID attrID)
        {
            AttrExchange info = Get(attrID);
            return info != null && info.ratioBase != 0 ? info.ratioBase : DefaultRatioBase;
        }

        public int GetAttrRatioBase(int attrID)
        {
            return GetAttrRatioBase((AttrID)attrID);
        }

        /// <summary>Real value of a stored value, e.g. 1500 with divisor 100 gives 15.</summary>
        public double GetRealValueByAttrID(int attrID, long storedValue)
        {
            AttrExchange info = Get((AttrID)attrID);
            int divisor = info != null && info.divisor != 0 ? info.divisor : 1;
            return storedValue / (double)divisor;
        }

        /// <summary>The value as shown, at most two decimals; percent attributes get "%" when withUnit.</summary>
        public string GetAttrValueView(AttrID attrID, float value, bool withUnit)
        {
            string text = value.ToString("0.##", CultureInfo.InvariantCulture);
            AttrExchange info = Get(attrID);
            if (withUnit && info != null && info.isPercent)
            {
                text += "%";
            }
            return text;
        }

        /// <summary>The attribute's full or short name as text.</summary>
        public string GetAttrName(int attrID, bool shortName)
        {
            AttrExchange info = Get((AttrID)attrID);
            if (info == null)
            {
                return "";
            }
            string key = shortName && !string.IsNullOrEmpty(info.shortName) ? info.shortName : info.name;
            string text = key;
            DataLayer.Instance.languageData.GetLanguageTextValue(key, ref text);
            return text;
        }

        private AttrExchange Get(AttrID attrID)
        {
            AttrExchange info;
            dictAttr.TryGetValue(attrID, out info);
            return info;
        }
    }
}
