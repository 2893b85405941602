/*
 * Builds and runs a copy made of several scenes. The constructor looks up the copy's info by copy
 * type, reads the copy's XML map and creates one LSScene per Stage element, keyed by stage ID.
 * ActiveScene swaps the current scene, tearing down the old one and moving the message pipe to the
 * new one. UpdateLockstep advances the copy counter, the current scene and each entity group once
 * per step. Entities announced through message 166 are collected into groups by survive-group ID,
 * and lstPickItem feeds the drop-price total.
 */
using GameData;
using System.Collections.Generic;
using System.Xml;
using Tableload;

namespace BattleLogic
{
    public class LSCopy : LSBase
    {
        private int grounpID;
        private int copyID;
        private int copyType;
        private LSScene curScene;
        /// <summary>
        /// Created lazily by OnGroupEntityEnter, so it is null until the first group entity
        /// arrives. Destroy sets it back to null.
        /// </summary>
        private Dictionary<int, LSEntityGroup> dicEntityGroup;
        /// <summary>
        /// Maps an item template ID to a picked count. GetPickItemCount and GetExpLevelDropPrice
        /// read it, and Destroy empties it.
        /// </summary>
        public Dictionary<int, int> lstPickItem;
        private Dictionary<int, LSScene> dictScene = new Dictionary<int, LSScene>();

        /// <summary>
        /// Starts at 0 and rises by one on each UpdateLockstep call.
        /// </summary>
        public int CopyActiveAccTime { get; set; }

        public LSScene CurScene
        {
            get
            {
                return this.curScene;
            }
        }

        /// <summary>
        /// copyType must be stored before GetCopyInfo runs, because that method switches on it. A
        /// type outside both of its case lists yields a null info, and reading strCopyName from it
        /// then throws. The message-166 handler is registered only after every scene exists.
        /// </summary>
        public LSCopy(LSGame game, int grounpID, int copyID, int level = 1, int type = 0) : base(game)
        {
            this.grounpID = grounpID;
            this.copyID = copyID;
            this.copyType = type;
            GameData.sCopyInfo copyInfo = this.GetCopyInfo(this.copyType);
            this.lstPickItem = new Dictionary<int, int>();
            this.CreateAllScene(copyInfo.strCopyName);
            this.CopyActiveAccTime = 0;
            base.RegisterMsg<LSEntity>(166, new MsgCallback<LSEntity>(this.OnGroupEntityEnter));
            game.scenarioManager.HideScenario();
        }

        /// <summary>
        /// For copy name "A" this loads "Map/A/A.xml". It expects a root "Copy" element with
        /// "Stage" children that carry an ID and optional BehaviorTree and TBParamId attributes,
        /// each holding "Part" children with ID and Name. Both walks follow NextSibling cast with
        /// "as XmlElement", so they stop at the first sibling that is not an element. A repeated
        /// stage ID makes dictScene.Add throw.
        /// </summary>
        public void CreateAllScene(string copyName)
        {
            string text = "Map/";
            text = text + copyName + "/";
            string text2 = text;
            text2 += copyName;
            XmlDocument xmlDocument = new XmlDocument();
            string xml = GameData.ManagerLayer.Instance.dataLoader.LoadXmlFile(text2 + ".xml");
            xmlDocument.LoadXml(xml);
            XmlElement xmlElement = xmlDocument.SelectSingleNode("Copy") as XmlElement;
            int num = this.copyType;
            int num2 = 0;
            XmlElement xmlElement2 = (xmlElement.SelectSingleNode("Stage") as XmlElement);
            while (xmlElement2 != null)
            {
                int num3 = int.Parse(xmlElement2.GetAttribute("ID"));
                LSScene lsscene = new LSScene(this.game, num3, copyName, num);
                // When the stage table has an entry for this ID, IsOverKey is true for any
                // m_nIsBiSha above 0. When there is no entry, IsOverKey keeps its default of
                // false.
                Tableload.StrucCTblStage StrucCTblStage = tablemgr.Instance.g_oTblStage.Get(num3);
                if (StrucCTblStage != null)
                {
                    lsscene.IsOverKey = (StrucCTblStage.m_nIsBiSha > 0);
                }
                if (xmlElement2.HasAttribute("BehaviorTree"))
                {
                    string attribute = xmlElement2.GetAttribute("BehaviorTree");
                    if (!string.IsNullOrEmpty(attribute))
                    {
                        lsscene.SetBehaviorTree(attribute);
                    }
                }
                if (xmlElement2.HasAttribute("TBParamId"))
                {
                    string attribute2 = xmlElement2.GetAttribute("TBParamId");
                    int nTBparamId = 0;
                    // Only a value that parses as an int is applied. An empty or non-numeric
                    // attribute leaves the scene's parameter ID at 0.
                    if ((!string.IsNullOrEmpty(attribute2)) && int.TryParse(attribute2, out nTBparamId))
                    {
                        lsscene.SetBTParam(nTBparamId);
                    }
                }
                XmlElement xmlElement3 = (xmlElement2.SelectSingleNode("Part") as XmlElement);
                while (xmlElement3 != null)
                {
                    lsscene.AddPart(int.Parse(xmlElement3.GetAttribute("ID")), xmlElement3.GetAttribute("Name"));
                    xmlElement3 = (xmlElement3.NextSibling as XmlElement);
                }
                // Runs after every Part has been added, because ParseSceneData hands PartDict to
                // the stage loader.
                lsscene.ParseSceneData();
                this.dictScene.Add(num3, lsscene);
                xmlElement2 = (xmlElement2.NextSibling as XmlElement);
                num2++;
            }
        }

        /// <summary>
        /// Message 153 goes out with the old scene's ID before that scene is destroyed and
        /// unplugged from the message pipe. An unknown ID sets curScene to null through TryGetValue
        /// and logs an error. The copy then has no current scene, and UpdateLockstep skips scene
        /// updates.
        /// </summary>
        public void ActiveScene(int sceneID)
        {
            if (this.curScene != null)
            {
                this.game.ProcessGameMsg<int>(null, 153, this.curScene.SceneID);
                this.curScene.Destroy();
                base.PullOutMsgPipe(this.curScene);
            }
            this.dictScene.TryGetValue(sceneID, out this.curScene);
            if (this.curScene != null)
            {
                this.curScene.Active();
                base.PlugInMsgPipe(this.curScene);
            }
            else
            {
                LSLog.LogError("dictScene not find sceneID" + sceneID.ToString());
            }
        }

        /// <summary>
        /// The copy counter moves first, then the current scene's counters, then each entity group
        /// in dictionary order.
        /// </summary>
        public void UpdateLockstep()
        {
            int copyActiveAccTime = this.CopyActiveAccTime;
            this.CopyActiveAccTime = copyActiveAccTime + 1;
            if (this.curScene != null)
            {
                this.curScene.UpdateLockstep();
            }
            if (this.dicEntityGroup != null)
            {
                Dictionary<int, LSEntityGroup>.Enumerator enumerator = this.dicEntityGroup.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.UpdateLockstep();
                }
            }
        }

        /// <summary>
        /// Only the current scene is destroyed. Setting the group dictionary to null means a later
        /// group entity starts a fresh dictionary.
        /// </summary>
        public void Destroy()
        {
            if (this.curScene != null)
            {
                this.curScene.Destroy();
            }
            if (this.dicEntityGroup != null)
            {
                this.dicEntityGroup.Clear();
                this.dicEntityGroup = null;
            }
            this.lstPickItem.Clear();
        }

        public int GetPickItemCount(int templateId)
        {
            if (this.lstPickItem.ContainsKey(templateId))
            {
                return this.lstPickItem[templateId];
            }
            return 0;
        }

        /// <summary>
        /// Sums picked count × price over every template in the config's expDropPriceDict. For
        /// example, prices {101: 5, 102: 20} with 3 of item 101 picked and none of 102 give 15.
        /// Picked templates that are absent from the price table add nothing.
        /// </summary>
        public int GetExpLevelDropPrice()
        {
            int num = 0;
            Dictionary<int, int> expDropPriceDict = DataLayer.Instance.gameConfigData.expDropPriceDict;
            foreach (KeyValuePair<int, int> keyValuePair in expDropPriceDict)
            {
                int pickItemCount = this.GetPickItemCount(keyValuePair.Key);
                num += pickItemCount * keyValuePair.Value;
            }
            return num;
        }

        public sCopyInfo GetCopyInfoData()
        {
            return this.GetCopyInfo(this.copyType);
        }

        public CopyAndSceneType GetCopyType()
        {
            return (CopyAndSceneType)this.copyType;
        }

        /// <summary>
        /// The first list of types reads info through GetPvmCopyInfo and the second through
        /// GetPVPCopyInfo. Any other value returns null.
        /// </summary>
        private GameData.sCopyInfo GetCopyInfo(int copyType)
        {
            GameData.sCopyInfo result = null;
            GameData.SceneDirInfoData sceneDirInfo = GameData.DataLayer.Instance.sceneDirInfo;
            switch ((CopyAndSceneType)copyType)
            {
                case CopyAndSceneType.pvm:
                case CopyAndSceneType.newbie:
                case CopyAndSceneType.team_normal:
                case CopyAndSceneType.team_elimit:
                case CopyAndSceneType.team_nightmare:
                case CopyAndSceneType.challenge_gold:
                case CopyAndSceneType.challenge_exp:
                case CopyAndSceneType.challenge_runninghero:
                case CopyAndSceneType.challenge_stone:
                case CopyAndSceneType.challenge_contest:
                case CopyAndSceneType.team_guild:
                case CopyAndSceneType.team_mythic:
                case CopyAndSceneType.team_mythic_elimit:
                case CopyAndSceneType.team_classic:
                case CopyAndSceneType.challenge_wudou:
                case CopyAndSceneType.stand_alone:
                case CopyAndSceneType.challenge_tower:
                case CopyAndSceneType.fiveTrial:
                case CopyAndSceneType.guildChallenge:
                case CopyAndSceneType.challenge_gold_protectMonk:
                case CopyAndSceneType.practice:
                case CopyAndSceneType.promotion:
                case CopyAndSceneType.abyss:
                case CopyAndSceneType.boss_war:
                    sceneDirInfo.GetPvmCopyInfo(this.grounpID, this.copyID, out result);
                    break;
                case CopyAndSceneType.pvr:
                case CopyAndSceneType.pvp:
                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.kof:
                case CopyAndSceneType.prelim:
                case CopyAndSceneType.moba:
                case CopyAndSceneType.tsports:
                case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:
                case CopyAndSceneType.heroes_war:
                    sceneDirInfo.GetPVPCopyInfo(this.grounpID, this.copyID, ref result);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Groups are keyed by SurviveGroupId. The first entity with a given ID creates the group
        /// with that entity's GroupType, and later entities with the same ID join that group
        /// whatever their own GroupType is.
        /// </summary>
        public void OnGroupEntityEnter(LSEntity lsEntity)
        {
            if (this.dicEntityGroup == null)
            {
                this.dicEntityGroup = new Dictionary<int, LSEntityGroup>();
            }
            LSEntityGroup lsentityGroup = null;
            if (this.dicEntityGroup.TryGetValue(lsEntity.EntityGroup.SurviveGroupId, out lsentityGroup))
            {
                lsentityGroup.AddEntity(lsEntity);
            }
            else
            {
                lsentityGroup = new LSEntityGroup(this.game, lsEntity.EntityGroup.SurviveGroupId, lsEntity.EntityGroup.GroupType);
                lsentityGroup.AddEntity(lsEntity);
                this.dicEntityGroup.Add(lsEntity.EntityGroup.SurviveGroupId, lsentityGroup);
            }
        }
    }
}
