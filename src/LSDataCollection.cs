/*
 * Caches deserialized LSAniExport model data by model name. GetModelReader returns a cached entry,
 * or loads the model's bytes through the data loader, deserializes them and stores the result for
 * later calls. Failed loads are not cached, so a missing model is retried and logged again on
 * every request. Clear destroys every cached export and leaves the cache null.
 */
using System.Collections.Generic;
using System.IO;
using GameData;

namespace BattleLogic
{
    public class LSDataCollection : LSBase
    {
        private Dictionary<string, LSAniExport> dictModelCollection = new Dictionary<string, LSAniExport>();

        public LSDataCollection(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// A null name returns null before the dictionary lookup, which would throw on a null key.
        /// </summary>
        public LSAniExport GetModelReader(string modelName)
        {
            if (modelName == null)
                return null;
            LSAniExport auto = null;
            if(dictModelCollection.TryGetValue(modelName,out auto))
            {
                return auto;
            }
            else
            {
                LSAniExport loadone = LoadModelReader(modelName);
                if (loadone != null)
                {
                    AddModelReader(modelName, loadone);
                    return loadone;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The ContainsKey guard keeps a second add of the same name from throwing; the first
        /// stored export wins.
        /// </summary>
        private void AddModelReader(string modelName, LSAniExport aniExport)
        {
            if (!dictModelCollection.ContainsKey(modelName))
            {
                dictModelCollection.Add(modelName, aniExport);
            }
        }

        /// <summary>
        /// Returns null both when the loader gives no stream, which is logged as an error, and when
        /// no export is read; the using block disposes the stream on every path.
        /// </summary>
        private LSAniExport LoadModelReader(string modelName)
        {
            using (MemoryStream aniModelFile = ManagerLayer.Instance.dataLoader.GetModelData(modelName))
            {
                if (aniModelFile != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("LoadModelReader modelName  = {0}", modelName), EntityWorld, GameLogModule.lockstep);
                    }
                    BinaryReader reader = new BinaryReader(aniModelFile);
                    if (reader != null)
                    {
                        LSAniExport aniExport = new LSAniExport();
                        aniExport.Deserialize(reader);
                        reader.Close();
                        aniModelFile.Close();
                        return aniExport;
                    }
                }
                else
                {
                    LSLog.LogErrorFormat("{0} not exist!", modelName);
                    return null;
                }
            }
            return null;
        }

        public void Clear()
        {
            foreach (LSAniExport value in dictModelCollection.Values)
            {
                value.Destroy();
            }
            dictModelCollection.Clear();
            // With the dictionary null, GetModelReader must not be called on this instance after
            // Clear.
            dictModelCollection = null;
        }
    }
}
