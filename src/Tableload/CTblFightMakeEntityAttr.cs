using System.Collections.Generic;

namespace Tableload
{
    /// <summary>
    /// Fight attribute rows by difficulty; each difficulty holds one row per team level.
    /// </summary>
    public class CTblFightMakeEntityAttr : CTableList<StrucCTblFightMakeEntityAttr>
    {
        public Dictionary<int, List<StrucCTblFightMakeEntityAttr>> m_hTblFightMakeEntityAttr
        {
            get { return m_hTbl; }
        }
    }
}
