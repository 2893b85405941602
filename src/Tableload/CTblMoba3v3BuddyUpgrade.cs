using System.Collections.Generic;

namespace Tableload
{
    /// <summary>
    /// Moba 3v3 hero upgrade rows by level.
    /// </summary>
    public class CTblMoba3v3BuddyUpgrade : CTable<StrucCTblMoba3v3BuddyUpgrade>
    {
        public Dictionary<int, StrucCTblMoba3v3BuddyUpgrade> m_hTblMoba3v3BuddyUpgrade
        {
            get { return m_hTbl; }
        }
    }
}
