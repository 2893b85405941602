using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A copy (dungeon): its table row, difficulty parameters and stages.
    /// </summary>
    public class sCopyInfo
    {
        public string strCopyName;
        public sCopyItemTbl copyTbl;
        public sCopyDiffParamTbl copyDiffParamTbl;
        /// <summary>The stages of the copy by stage id.</summary>
        public Dictionary<int, SceneInfo> dictStage = new Dictionary<int, SceneInfo>();
        /// <summary>All the copy's scenes are loaded at the start.</summary>
        public bool bAllSceneLoad;
    }
}
