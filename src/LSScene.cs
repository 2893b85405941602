/*
 * Represents one stage of a copy: its parts, behavior-tree settings, step counters and visual
 * layer. LSCopy creates it, adds its parts and calls ParseSceneData to load the stage info. Active
 * restarts at batch 1 and part 1, loads that part's config, sets up ground-pick data and walk
 * bounds, activates the visual and sends game message 152. Destroy unloads the pick data and
 * visual and clears monster info in the main and predict worlds. Position, entity, event and watch
 * lookups go to the shared scene config data keyed by SceneID.
 */
using System.Collections.Generic;
using AbstractVisual;
using GameData;

namespace BattleLogic
{
    public class LSScene : LSBase
    {
        private string copyName;
        private int partID;
        private int inPartId;
        private LSSceneVisual m_sceneVisual;
        private string m_BehaviorTree;
        private int m_TBparamId;
        private bool bAllowSwapHero;
        public int SceneID { get; set; }
        public int SceneType { get; set; }
        /// <summary>
        /// Setting the part also reloads SceneConfig for (SceneID, part), so SceneID must already
        /// be set.
        /// </summary>
        public int CurPartID
        {
            get { return partID; }
            set
            {
                partID = value;
                SceneConfig = DataLayer.Instance.sceneConfigData.GetPartInfo(this.SceneID,partID);
            }
        }
        public int InPartID
        {
            get { return inPartId; }
            set { inPartId = value; }
        }
        public int CurBatchID { get; set; }

        /// <summary>
        /// Counts steps since construction, and nothing shown resets it.
        /// </summary>
        public int SceneActiveAccTime { get; set; }

        /// <summary>
        /// Counts steps since the last Active. GameEvent.CheckOutTime compares time limits against
        /// this value.
        /// </summary>
        public int ScenePartActiveAccTime { get; set; }

        public Dictionary<int, string> PartDict = new Dictionary<int, string>();
        public bool IsOverKey = false;
        public LSSceneVisual SceneVisual
        {
            get { return m_sceneVisual; }
        }

        public string strBehaviorTree
        {
            get { return m_BehaviorTree; }
        }

        public int nTBparamId
        {
            get { return m_TBparamId; }
        }
        public PartInfo SceneConfig { get; set; }
        public bool IsScretScene { get; set; }

        private SceneConfigData m_cSceneConfigData = null;

        public bool AllowSwapHero
        {
            get { return bAllowSwapHero; }
            set { bAllowSwapHero = value; }
        }

        /// <summary>
        /// True when no part has ID CurPartID + 1, so part IDs are expected to be consecutive. For
        /// example, with parts {1, 2, 4} at part 2, this reports the last part.
        /// </summary>
        public bool IsCurSceneLastPart
        {
            get
            {
                if (PartDict.ContainsKey(CurPartID + 1))
                    return false;
                return true;
            }
        }
        public LSScene(LSGame game, int sceneID, string copyName, int sceneType)
            : base(game)
        {
            SceneID = sceneID;
            this.copyName = copyName;
            this.SceneType = sceneType;
            m_sceneVisual = LSClassFactory.Instance.CreateClass<LSSceneVisual>(game);
        }

        public void SetBehaviorTree(string treeName)
        {
            m_BehaviorTree = treeName;
        }

        public void SetBTParam(int paramId)
        {
            m_TBparamId = paramId;
        }

        /// <summary>
        /// The part must be set before SceneConfig is used. A stage with no part-1 config leaves
        /// SceneConfig null, and the pick-data call then throws. The visual is recreated when
        /// Destroy has cleared it, so a scene can be activated again after being destroyed.
        /// </summary>
        public void Active()
        {
            CurBatchID = 1;
            CurPartID = 1;
            this.ScenePartActiveAccTime = 0;
            this.SceneConfig = DataLayer.Instance.sceneConfigData.GetPartInfo(this.SceneID, this.CurPartID);
            this.bAllowSwapHero = true;
            if (m_sceneVisual == null)
                m_sceneVisual = LSClassFactory.Instance.CreateClass<LSSceneVisual>(game);
            this.game.GroundPickManager.ParsePickData(this.SceneConfig.strPickAssetID);
            this.game.GroundPickManager.SetBoundMode(this.SceneConfig.nWalkBoundLeft, this.SceneConfig.nWalkBoundRight, true);
            m_sceneVisual.Active(SceneConfig, this.SceneID);
            this.game.ProcessGameMsg<int>(null, 152, SceneID);
        }

        /// <summary>
        /// Both layer-speed setters do nothing once Destroy has cleared the visual.
        /// </summary>
        public void SetStageBackSpeed(float speed)
        {
            if (this.m_sceneVisual != null)
            {
                m_sceneVisual.SetLayerSpeedByType(5, speed);
            }
        }

        public void SetStageMedSpeed(float speed)
        {
            if (this.m_sceneVisual != null)
                this.m_sceneVisual.SetLayerSpeedByType(2, speed);
        }

        /// <summary>
        /// Relies on the SceneConfig that Active loads, so it is meant for a scene that has been
        /// activated.
        /// </summary>
        public override void Destroy()
        {
            this.game.GroundPickManager.UnloadPickData(this.SceneConfig.strPickAssetID);
            if (m_sceneVisual != null)
            {
                m_sceneVisual.Destroy();
                m_sceneVisual = null;
            }
            if (game.Main_EntityWorld != null)
                game.Main_EntityWorld.MatchFightRecord.ClearMonsterInfo();
            if (game.Predict_EntityWorld != null)
                game.Predict_EntityWorld.MatchFightRecord.ClearMonsterInfo();
        }

        /// <summary>
        /// Advances both the scene counter and the part counter by one step.
        /// </summary>
        public void UpdateLockstep()
        {
            int accTime = SceneActiveAccTime;
            SceneActiveAccTime += 1;
            accTime = this.ScenePartActiveAccTime;
            ScenePartActiveAccTime += 1;
        }

        /// <summary>
        /// A repeated part ID is ignored, and the first name is kept.
        /// </summary>
        public void AddPart(int nPartID, string strPartName)
        {
            if (this.PartDict.ContainsKey(nPartID))
            {
                return;
            }
            this.PartDict.Add(nPartID, strPartName);
        }

        /// <summary>
        /// Loads from "Map/&lt;copyName&gt;/". PartDict is passed by ref, so the loader may replace
        /// or extend the parts added from the copy XML.
        /// </summary>
        public void ParseSceneData()
        {
            string assetPath = "Map/";
            assetPath += copyName;
            assetPath += "/";
            SceneConfigData cfg = DataLayer.Instance.sceneConfigData;
            cfg.LoadStageInfo(this.SceneID, assetPath, ref this.PartDict);
            SceneInfo stageInfo = cfg.GetStageInfo(this.SceneID);
            this.IsScretScene = stageInfo.isSecretScene;
        }

        /// <summary>
        /// Before Active sets SceneConfig, this returns the zero vector.
        /// </summary>
        public LVector3 GetCameraInitPos()
        {
            if(this.SceneConfig!=null)
            return this.SceneConfig.vecCameraInitPos;
            else return LVector3.zero;
        }

        /// <summary>
        /// Returns null when the copy data has no entry for this scene.
        /// </summary>
        public List<List<string>> GetGameEvents()
        {
            GameData.SceneInfo stageFromCopyData = this.sceneConfigData.GetStageFromCopyData(this.SceneID);
            if (stageFromCopyData != null)
            {
                return stageFromCopyData.lstGameEvents;
            }
            return null;
        }

        public GameData.PlaceEntityInfo GetPlaceEntityInfo(int pid)
        {
            GameData.PlaceEntityInfo placeEntityInfo = this.sceneConfigData.GetPlaceEntityInfo(this.SceneID, pid);
            return placeEntityInfo;
        }
        /// <summary>
        /// TEAM_1 with team 2 gives the key "Team1_2", and MONSTER always gives "Team20". Any other
        /// camp uses an empty key. A missing entry falls back to the PVP default position key, and
        /// the result can still be null.
        /// </summary>
        public GameData.NamePositionInfo GetNamePositionInfo(GameData.eCampKind nCamp, int nTeamId)
        {
            string posKey = "";
            if (nCamp == eCampKind.TEAM_1)
            {
                posKey = "Team1_" + nTeamId.ToString();
            }
            else if (nCamp == eCampKind.TEAM_2)
            {
                posKey = "Team2_" + nTeamId.ToString();
            }
            else if (nCamp == eCampKind.MONSTER)
            {
                posKey = "Team20";
            }
            GameData.NamePositionInfo info = this.sceneConfigData.GetNamePositionInfo(this.SceneID, posKey);
            if (info == null)
            {
                info = this.sceneConfigData.GetNamePositionInfo(this.SceneID, GameData.SceneConfigData.PVP_Default_Pos);
            }
            return info;
        }

        public LSVector GetWatchPos(int index)
        {
            return this.sceneConfigData.GetWatchPosByIndex(this.SceneID, index);
        }

        /// <summary>
        /// Cached from DataLayer on first read, so every later lookup uses that same instance.
        /// </summary>
        public SceneConfigData sceneConfigData
        {
            get
            {

                if (m_cSceneConfigData == null)
                    m_cSceneConfigData = DataLayer.Instance.sceneConfigData;
                return m_cSceneConfigData;
            }
        }
    }
}
