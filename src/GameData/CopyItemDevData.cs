/*
 * Looks up copy magic item growth records by item id and hands back the record for one item.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>Copy magic item growth (Table/CopyItemDevData.xml) by item id.</summary>
    public class CopyItemDevData
    {
        public Dictionary<int, CopyItemDevInfo> dictDevInfo = new Dictionary<int, CopyItemDevInfo>();

        public CopyItemDevInfo GetDevInfo(int itemID)
        {
            CopyItemDevInfo result;
            // TryGetValue leaves result null on a miss, so an unlisted item id returns null.
            dictDevInfo.TryGetValue(itemID, out result);
            return result;
        }
    }
}
