using System;
using System.IO;
using System.Xml;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// The client's ground pick loader: a part's pick grid (PartInfo.strPickAssetID) is the file
    /// "&lt;asset id&gt;.xml" in a copy's map folder (data/Map/&lt;copy&gt;/). Its root element gives the cell
    /// size (nPickX along x, nPickY along z) and the corner (nOriginX, nOriginZ); each Row element is
    /// one row of cells along x, the first at nOriginZ: '.' is ground and '#' is blocked. A part with
    /// no grid file has no pick data (every point is ground).
    /// </summary>
    public class HostGroundPickLoader : LSGroundPickLoader
    {
        public override LSPickDataHolder GetPickData(string strAssetID)
        {
            LSPickDataHolder holder = new LSPickDataHolder();
            string path = FindGrid(strAssetID);
            if (path == null)
                return holder;
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            XmlNodeList rows = root.GetElementsByTagName("Row");
            holder.nPickX = int.Parse(root.GetAttribute("nPickX"));
            holder.nPickY = int.Parse(root.GetAttribute("nPickY"));
            holder.nOriginX = long.Parse(root.GetAttribute("nOriginX"));
            holder.nOriginZ = long.Parse(root.GetAttribute("nOriginZ"));
            holder.nHeight = rows.Count;
            holder.nWidth = rows.Count > 0 ? rows[0].InnerText.Trim().Length : 0;
            holder.arrHeight = new int[holder.nWidth * holder.nHeight];
            holder.arrBlocked = new bool[holder.nWidth * holder.nHeight];
            for (int iy = 0; iy < rows.Count; iy++)
            {
                string row = rows[iy].InnerText.Trim();
                if (row.Length != holder.nWidth)
                    throw new FormatException(string.Format("{0}: row {1} has {2} cells, not {3}", path, iy, row.Length, holder.nWidth));
                for (int ix = 0; ix < row.Length; ix++)
                    holder.arrBlocked[iy * holder.nWidth + ix] = row[ix] == '#';
            }
            return holder;
        }

        /// <summary>The grid file of the asset in any copy's map folder, or null.</summary>
        private static string FindGrid(string strAssetID)
        {
            string maps = Path.Combine(DataLayer.DataPath, "Map");
            if (string.IsNullOrEmpty(strAssetID) || !Directory.Exists(maps))
                return null;
            foreach (string dir in Directory.GetDirectories(maps))
            {
                string path = Path.Combine(dir, strAssetID + ".xml");
                if (File.Exists(path))
                    return path;
            }
            return null;
        }
    }
}
