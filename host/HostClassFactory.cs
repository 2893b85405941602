using System.IO;
using System.Xml;
using System.Xml.Serialization;
using AbstractVisual;
using BattleLogic;
using GameData;

namespace Host
{
    /// <summary>
    /// The client's class factory: as LSClassFactory, but the ground pick loader it makes reads the
    /// scenes' ground pick data from the data folder (HostGroundPickLoader), and the effect manager and
    /// each entity's effect visual are the client's own (ClientEffectManager, ClientEffectVisual; the
    /// library's base classes play nothing).
    /// </summary>
    public class HostClassFactory : LSClassFactory
    {
        public override T CreateManager<T>()
        {
            if (typeof(T) == typeof(LSGroundPickLoader))
                return new HostGroundPickLoader() as T;
            if (typeof(T) == typeof(EffectManager))
                return new ClientEffectManager() as T;
            return base.CreateManager<T>();
        }

        public override T CreateComponent<T>()
        {
            if (typeof(T) == typeof(LSEffectVisual))
                return new ClientEffectVisual() as T;
            return base.CreateComponent<T>();
        }
    }

    /// <summary>
    /// Loads a scene part's ground pick data (its strPickAssetID) from Map/&lt;copy&gt;/&lt;asset id&gt;.xml
    /// under the data folder: an LSPickDataHolder as XML, or a PickGrid (ReadGrid). A part without
    /// such a file has no pick data (an empty holder), as with the base loader.
    /// </summary>
    public class HostGroundPickLoader : LSGroundPickLoader
    {
        public override LSPickDataHolder GetPickData(string strAssetID)
        {
            string mapDir = Path.Combine(DataLayer.DataPath, "Map");
            if (string.IsNullOrEmpty(strAssetID) || !Directory.Exists(mapDir))
                return new LSPickDataHolder();
            string[] files = Directory.GetFiles(mapDir, strAssetID + ".xml", SearchOption.AllDirectories);
            if (files.Length == 0)
                return new LSPickDataHolder();
            XmlDocument doc = new XmlDocument();
            doc.Load(files[0]);
            if (doc.DocumentElement.Name == "PickGrid")
                return ReadGrid(files[0], doc.DocumentElement);
            using (FileStream stream = File.OpenRead(files[0]))
                return (LSPickDataHolder)new XmlSerializer(typeof(LSPickDataHolder)).Deserialize(stream);
        }

        /// <summary>
        /// A PickGrid gives the cell size (nPickX along x, nPickY along z) and the corner (nOriginX,
        /// nOriginZ); each Row element is one row of cells along x, the first at nOriginZ: '.' is ground
        /// and '#' is blocked.
        /// </summary>
        private static LSPickDataHolder ReadGrid(string path, XmlElement root)
        {
            LSPickDataHolder holder = new LSPickDataHolder();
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
                    throw new System.FormatException(string.Format("{0}: row {1} has {2} cells, not {3}", path, iy, row.Length, holder.nWidth));
                for (int ix = 0; ix < row.Length; ix++)
                    holder.arrBlocked[iy * holder.nWidth + ix] = row[ix] == '#';
            }
            return holder;
        }
    }
}
