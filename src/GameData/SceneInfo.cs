using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Config of one stage (scene): its parts and the stage-wide placements. Read from
    /// "Map/{copy}/Stage{ID}.xml" plus one file per part, or from a copy's data file.
    /// </summary>
    public class SceneInfo
    {
        public int nSceneID;
        public bool isSecretScene;
        /// <summary>Game events of the stage; each is a list of strings (type first, then its params).</summary>
        public List<List<string>> lstGameEvents = new List<List<string>>();
        public Dictionary<int, PartInfo> dictPart = new Dictionary<int, PartInfo>();
        /// <summary>Placed entities keyed by their pid.</summary>
        public Dictionary<int, PlaceEntityInfo> dictPlaceEntity = new Dictionary<int, PlaceEntityInfo>();
        /// <summary>Named positions keyed like "Team1_3", "Team20" or SceneConfigData.PVP_Default_Pos.</summary>
        public Dictionary<string, NamePositionInfo> dictNamePosition = new Dictionary<string, NamePositionInfo>();
        public List<ObjInfo> listJumpPoint = new List<ObjInfo>();
        public List<ObjInfo> listNpc = new List<ObjInfo>();
        /// <summary>Positions of watchers (spectators) by index.</summary>
        public List<LSVector> listWatchPos = new List<LSVector>();
    }
}
