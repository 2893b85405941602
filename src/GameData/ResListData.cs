using System.Collections.Generic;

namespace GameData
{
    /// <summary>Resource list (Table/ResListData.xml): the asset name behind each asset id.</summary>
    public class ResListData
    {
        public Dictionary<string, string> dictAssetName = new Dictionary<string, string>();

        /// <summary>The asset name of an id; an id not in the list is its own name.</summary>
        public string GetAssetName(string assetID)
        {
            string result;
            if (assetID != null && dictAssetName.TryGetValue(assetID, out result))
            {
                return result;
            }
            return assetID;
        }
    }
}
