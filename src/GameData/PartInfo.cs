using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A part (screen) of a stage: its walk bounds, camera settings, batches of entities and the
    /// conditions to pass on to the next part.
    /// </summary>
    public class PartInfo
    {
        public int nStageID;
        public int nPartID;
        public int nWalkBoundLeft;
        public int nWalkBoundRight;
        public int nCameraLeftOffset;
        public int nCameraRightOffset;
        public int nCameraParamConfigId;
        public LVector3 vecCameraInitPos;
        /// <summary>1: the map is pushed as the hero moves.</summary>
        public int nOpenPush;
        /// <summary>x: left gap, y: right gap of the map push.</summary>
        public LSVector vecPushMapGap;
        public bool bNeedReadyUI;
        public float buddy_skill_volume_ratio = 1.0f;
        public string strPickAssetID;
        /// <summary>Pass conditions: condition type to value.</summary>
        public Dictionary<int, int> PassConditions = new Dictionary<int, int>();
        public Dictionary<int, StageBatch> dictStageBatch = new Dictionary<int, StageBatch>();
    }
}
