using System.IO;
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
    /// under the data folder, an LSPickDataHolder as XML. A part without such a file has no pick
    /// data (an empty holder), as with the base loader.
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
            using (FileStream stream = File.OpenRead(files[0]))
                return (LSPickDataHolder)new XmlSerializer(typeof(LSPickDataHolder)).Deserialize(stream);
        }
    }
}
