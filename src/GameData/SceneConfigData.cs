using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Stage configs: each stage's parts read from the map folder when the copy builds its scenes,
    /// and per-copy stage data read on LoadCopyData.
    /// </summary>
    public class SceneConfigData
    {
        /// <summary>Key of the named position used when a team's own position is missing.</summary>
        public const string PVP_Default_Pos = "PVP_Default";

        /// <summary>Stage data of one copy (Table/CopyData/{copyID}.xml).</summary>
        public class CopyData
        {
            public Dictionary<int, SceneInfo> dictStage = new Dictionary<int, SceneInfo>();
        }

        private Dictionary<int, SceneInfo> m_dictStageInfo = new Dictionary<int, SceneInfo>();
        private CopyData m_copyData = new CopyData();

        /// <summary>
        /// Reads "{assetPath}Stage{sceneID}.xml" (optional) and each part "{assetPath}{partName}.xml",
        /// e.g. "Map/Forest/Forest_1.xml", into the stage info.
        /// </summary>
        public void LoadStageInfo(int sceneID, string assetPath, ref Dictionary<int, string> partDict)
        {
            DataLoader loader = ManagerLayer.Instance.dataLoader;
            SceneInfo info = loader.LoadXmlObject<SceneInfo>(assetPath + "Stage" + sceneID + ".xml");
            info.nSceneID = sceneID;
            foreach (KeyValuePair<int, string> part in partDict)
            {
                info.dictPart[part.Key] = loader.LoadXmlObject<PartInfo>(assetPath + part.Value + ".xml");
            }
            m_dictStageInfo[sceneID] = info;
        }

        /// <summary>Reads the copy's stage data; a copy without a file has none.</summary>
        public void LoadCopyData(int copyID)
        {
            m_copyData = ManagerLayer.Instance.dataLoader.LoadXmlObject<CopyData>("Table/CopyData/" + copyID + ".xml");
        }

        public SceneInfo GetStageInfo(int sceneID)
        {
            SceneInfo info;
            m_dictStageInfo.TryGetValue(sceneID, out info);
            return info;
        }

        public SceneInfo GetStageFromCopyData(int sceneID)
        {
            SceneInfo info;
            m_copyData.dictStage.TryGetValue(sceneID, out info);
            return info;
        }

        public PartInfo GetPartInfo(int sceneID, int partID)
        {
            SceneInfo info = GetStageInfo(sceneID);
            PartInfo part = null;
            if (info != null)
            {
                info.dictPart.TryGetValue(partID, out part);
            }
            return part;
        }

        public PlaceEntityInfo GetPlaceEntityInfo(int sceneID, int pid)
        {
            SceneInfo info = GetStageInfo(sceneID);
            PlaceEntityInfo result = null;
            if (info != null)
            {
                info.dictPlaceEntity.TryGetValue(pid, out result);
            }
            return result;
        }

        /// <summary>The stage entity whose net id is pid, searched over every part and batch.</summary>
        public ObjInfo GetPlaceEntityObjInfo(int sceneID, long pid)
        {
            SceneInfo info = GetStageInfo(sceneID);
            if (info == null)
            {
                return null;
            }
            foreach (PartInfo part in info.dictPart.Values)
            {
                foreach (StageBatch batch in part.dictStageBatch.Values)
                {
                    foreach (ObjInfo obj in batch.dictEntityInfo.Values)
                    {
                        if (obj.nNetID == pid)
                        {
                            return obj;
                        }
                    }
                }
            }
            return null;
        }

        public NamePositionInfo GetNamePositionInfo(int sceneID, string key)
        {
            SceneInfo info = GetStageInfo(sceneID);
            NamePositionInfo result = null;
            if (info != null && key != null)
            {
                info.dictNamePosition.TryGetValue(key, out result);
            }
            return result;
        }

        /// <summary>Watch position by index; LSVector.Zero when the stage has none at that index.</summary>
        public LSVector GetWatchPosByIndex(int sceneID, int index)
        {
            SceneInfo info = GetStageInfo(sceneID);
            if (info == null || index < 0 || index >= info.listWatchPos.Count)
            {
                return LSVector.Zero;
            }
            return info.listWatchPos[index];
        }

        public List<ObjInfo> GetJumpPoint(int sceneID)
        {
            SceneInfo info = GetStageInfo(sceneID);
            return info != null ? info.listJumpPoint : null;
        }

        public List<ObjInfo> GetStageNpcInfo(int sceneID)
        {
            SceneInfo info = GetStageInfo(sceneID);
            return info != null ? info.listNpc : null;
        }

        /// <summary>Asks the preloader for the pick (ground) assets of every part of the stage.</summary>
        public void PreLoad(int sceneID, int lastSceneID, IPreLoad preload, eUseEnvir envir, MatchType matchType)
        {
            SceneInfo info = GetStageInfo(sceneID);
            if (info == null || preload == null)
            {
                return;
            }
            foreach (PartInfo part in info.dictPart.Values)
            {
                if (!string.IsNullOrEmpty(part.strPickAssetID))
                {
                    preload.AddPreLoadAsset(part.strPickAssetID);
                }
            }
        }
    }
}
