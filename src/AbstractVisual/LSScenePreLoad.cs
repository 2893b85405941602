/*
 * Prepares a battle scene for loading. StartSceneLoad is the entry point: it resets and pre-sizes
 * the entity pools of the main world, and of the predict world when prediction is on. It then
 * reads the copy's PVM info, loads monster, skill and template data, and queues hero, avatar,
 * scenario, guide, crit and common assets through the IPreLoad methods on this object. After that
 * it asks the scene config to preload one stage or every stage. Most asset, effect and audio Add
 * methods are empty virtual methods here, so a subclass decides what queuing means. m_nCopyID
 * remembers the last copy queued, which lets a repeated all-scene copy return early.
 */
using System;
using System.Collections.Generic;
using BattleLogic;
using GameData;
using UnityEngine;

namespace AbstractVisual
{
    /// <summary>
    /// 初始化加载场景，根据seed信息bundle的加载管理接口
    /// </summary>
    public class LSScenePreLoad : LSBase, IPreLoad
    {
        /// <summary>
        /// StartSceneLoad sets this flag to true on its early return and to false after a full
        /// queue; the setter lets other code mark the load as done.
        /// </summary>
        public bool SceneLoaded
        {
            get { return m_bSceneLoaded; }
            set { m_bSceneLoaded = value; }
        }

        public delegate void DelegateLoadFinished();

        /// <summary>
        /// Invoked by OnScenePreLoad, only when set, and only after all player heroes have been
        /// created.
        /// </summary>
        public DelegateLoadFinished OnLoadFinished;
        /// <summary>
        /// Copy and scene last passed through a full StartSceneLoad; both start at 0 and are
        /// written only after every queue step has run.
        /// </summary>
        protected int m_nCopyID = 0;
        protected int m_nSceneID = 0;
        /// <summary>
        /// m_bUILoaded is set here only on the early-return path of StartSceneLoad.
        /// </summary>
        protected bool m_bSceneLoaded = false;
        protected bool m_bUILoaded = false;
        /// <summary>
        /// Filled lazily from DataLayer on the first PreLoadCrack call and reused after that.
        /// </summary>
        protected CommonData m_dataCommon;
        
        public LSScenePreLoad(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// 开启场景预加载
        /// </summary>
        /// <param name="nSceneID"></param>
        public virtual void StartSceneLoad(int nSceneID)
        {
            // 每次预加载都清空缓存
            game.Main_EntityWorld.EntityPoolManager.Clear();
            // 在创建实体前把这几个池子预估好, 避免账号连续战斗导致的资源异常
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Skill);
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.SkillTrigger);
            // The predict world gets the same reset and Skill/SkillTrigger pools, but only when
            // prediction is open.
            if (game.IsOpenPredict())
            {
                game.Predict_EntityWorld.EntityPoolManager.Clear();
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Skill);
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.SkillTrigger);
            }

            sCopyInfo pveInfo = null;
            SceneDirInfoData sceneData = DataLayer.Instance.sceneDirInfo;
            // pveInfo stays null when the copy has no PVM entry.
            sceneData.GetPvmCopyInfo(game.BattleSeedData.copyID, out pveInfo);
            // True only when the copy has a PVM entry that is flagged to load all of its scenes.
            bool isHaveAllSceneCopy = pveInfo != null && pveInfo.bAllSceneLoad;
            // The same all-scene copy was already queued, so the method stops here. The pool reset
            // above has already run, only Skill and SkillTrigger pools were refilled, and neither
            // OnScenePreLoad nor OnLoadFinished is called on this path.
            if (isHaveAllSceneCopy && m_nCopyID == game.BattleSeedData.copyID)
            {
                m_bSceneLoaded = true;
                m_bUILoaded = true;
                return;
            }
            
            // Audio sources are cleared and the previous scene is unloaded before anything new is
            // queued.
            LSSingleton<AudioManager>.Instance.ClearAllUseAudioSource();
            UnloadScene();
            // Data tables are loaded before the asset steps that read templates and skills from
            // them.
            LoadCopyNeedData(pveInfo, nSceneID);
            PreLoadScenarioAsset(pveInfo);
            LoadScenePlayerHero();
            PreLoadCrack(this);
            // 剧情教程panel
            PreloadTouchGuidePanel(game.BattleSeedData.copyID);
            // 加载每种场景统一特效 & 音效
            LoadSceneCommonAsset(game.BattleSeedData.copyID);
            // when loaded, m_nSceneID record what scene loaded, when load next scene, if scene is same as previous that continue to add load
            // 上述流程完成后最后赋值
            m_nCopyID = game.BattleSeedData.copyID;
            m_nSceneID = nSceneID;
            // Marks the new scene as not yet loaded, even if the same copy was loaded before.
            m_bSceneLoaded = false;

            SceneConfigData configData = DataLayer.Instance.sceneConfigData;
            
            // An all-scene copy preloads every stage key of the copy, each paired with the last
            // scene ID; otherwise only nSceneID is preloaded, and only that path calls the
            // instance-count hook.
            if(isHaveAllSceneCopy)
            {
                if (pveInfo != null)
                {
                    foreach (var stageID in pveInfo.dictStage.Keys)
                    {
                        configData.PreLoad(stageID, game.GetLastSceneID(), this, eUseEnvir.Battle,
                            game.GameModel.matchType);
                    }
                }
            }
            else 
            {
                // load scene
                configData.PreLoad(nSceneID, game.GetLastSceneID(), this, eUseEnvir.Battle, game.GameModel.matchType);
                // Empty hook here, reached only on the single-scene path.
                GetPreloadInstanceNum(nSceneID);
            }
            // 为了只有destination.bin的情况也能发送ready
            OnScenePreLoad(nSceneID);
        }

        /// <summary>
        /// Receives the scene ID after its config preload; does nothing in this class.
        /// </summary>
        protected virtual void GetPreloadInstanceNum(int sceneID)
        {
        }

        /// <summary>
        /// 预加载场景结束（包括开场动画）
        /// </summary>
        /// <param name="nSceneID"></param>
        public virtual void OnScenePreLoad(int nSceneID)
        {
            // Heroes are created before listeners are told, so an OnLoadFinished handler can rely
            // on them existing.
            game.CreateAllPlayerHero();
            if (OnLoadFinished != null) OnLoadFinished();
        }

        #region 加载场景中怪物、英雄相关资源加载预计配置文件

        /// <summary>
        ///  加载场景中会出现的实体相关 itemdata.pvm skilldata.pvm表格信息
        /// </summary>
        public void LoadCopyNeedData(sCopyInfo copyInfo, int sceneId)
        {
            // Stage keys are unique, so LoadMonsterData runs at most once, and only when sceneId
            // is one of the copy's stages. A copy with stages 101 and 102 and sceneId 102 loads
            // only stage 102.
            if (copyInfo != null)
            {
                foreach (var mapId in copyInfo.dictStage.Keys)
                {
                    if (sceneId != mapId)
                        continue;
                    LoadMonsterData(mapId);
                }
            }

            // The buddy entity data is read only when copyInfo exists.
            if (copyInfo != null && copyInfo.copyTbl.sceneManagerEntityBuddyId > 0)
                DataLayer.Instance.entityTempData.ParseMonsterData(copyInfo.copyTbl.sceneManagerEntityBuddyId);

            // Player skill data and skill-extend entities load even when copyInfo is null.
            LoadPlayerSkillData();
            LoadSkillExEntity();
        }
        
        /// <summary>
        /// Receives the copy ID for assets shared by every scene; empty here.
        /// </summary>
        public virtual void LoadSceneCommonAsset(int nCopyID)
        {
        }

        /// <summary>
        /// 统计场景中各类实体的数量并预创建实体池，加载场景中出现的实体模板数据。
        /// </summary>
        /// <param name="nSceneID"></param>
        public void LoadMonsterData(int nSceneID)
        {
            // 初始化实体独有的数据
            EntityTempData monsterData = DataLayer.Instance.entityTempData;
            SceneConfigData configData = DataLayer.Instance.sceneConfigData;
            // When the stage has no info, every count stays 0, and only the NPC list affects
            // templates and pools.
            SceneInfo sceneInfo = configData.GetStageInfo(nSceneID);
            List<int> allMonsterTemplateIDs = new List<int>();
            // Largest entity count in any single batch, counting every object type rather than
            // only monsters.
            int maxMonsterNum = 0;
            // These four are running totals across all batches, unlike maxMonsterNum.
            int bulletNum = 0;
            int triggerNum = 0;
            int skillTriggerNum = 0;
            int eventNum = 0;
            if (sceneInfo != null)
            {
                foreach (PartInfo partInfo in sceneInfo.dictPart.Values)
                {
                    foreach (StageBatch sBatch in partInfo.dictStageBatch.Values)
                    {
                        int monsterNum = 0;
                        foreach (ObjInfo objInfo in sBatch.dictEntityInfo.Values)
                        {
                            // Type codes 1 to 5 map to monster, bullet, trigger, skill trigger and
                            // event. Any other code adds to no count but still records its
                            // template.
                            if (objInfo.nType == 1)
                            {
                                monsterNum++;
                            }
                            else if (objInfo.nType == 2)
                            {
                                bulletNum++;
                            }
                            else if (objInfo.nType == 3)
                            {
                                triggerNum++;
                            }
                            else if (objInfo.nType == 5)
                            {
                                eventNum++;
                            }
                            else if (objInfo.nType == 4)
                            {
                                skillTriggerNum++;
                            }
                            // Template IDs are kept unique through a linear List.Contains check.
                            if (!allMonsterTemplateIDs.Contains(objInfo.nTemplateID))
                            allMonsterTemplateIDs.Add(objInfo.nTemplateID);
                        }

                        // For example, batches holding 3 and 7 entities give maxMonsterNum 7, so
                        // the monster pool below is created with 7 + 4 = 11 entries.
                        if (sBatch.dictEntityInfo.Values.Count > maxMonsterNum)
                        {
                            maxMonsterNum = sBatch.dictEntityInfo.Values.Count;
                        }
                    }
                }
            }
            // npc
            List<ObjInfo> listStageNpc = configData.GetStageNpcInfo(nSceneID);
            int nNpcTemplateID = 0;
            // NPC templates join the same unique list, and the NPC pool is sized by the raw NPC
            // count.
            for (int i = 0; i < listStageNpc.Count; i++)
            {
                nNpcTemplateID = listStageNpc[i].nTemplateID;
                if (!allMonsterTemplateIDs.Contains(nNpcTemplateID))
                    allMonsterTemplateIDs.Add(nNpcTemplateID);
            }
            
            // 按单批次最大实体数预创建怪物池
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Monster, maxMonsterNum+4);
            // Bullet, trigger, event and skill-trigger pools are sized by whole-stage totals, so
            // one batch with 5 bullets and another with 3 gives 8.
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Bullet, bulletNum);
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Trigger, triggerNum);
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Event, eventNum);
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.SkillTrigger,
                skillTriggerNum);
            game.Main_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.NPC, listStageNpc.Count);
            
            
            // The predict world gets pools of identical sizes so the two worlds match.
            if (game.IsOpenPredict())
            {
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Monster, maxMonsterNum+4);
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Bullet,
                    bulletNum);
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Trigger,
                    triggerNum);
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.Event, eventNum);
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.SkillTrigger,
                    skillTriggerNum);
                game.Predict_EntityWorld.EntityPoolManager.CreateEntityToPool(LSEntityKind.NPC,
                    listStageNpc.Count);
            }

            // Template data is loaded once for the combined monster and NPC ID list.
            monsterData.LoadMonsterData(allMonsterTemplateIDs);
        }

        /// <summary>
        /// 载入玩家出战英雄模型对应的技能数据
        /// </summary>
        public void LoadPlayerSkillData()
        {
            EntityTempData monsterData = DataLayer.Instance.entityTempData;

            List<LSPlayerSeedData> playerSeeds = game.BattleSeedData.listPlayerSeeds;

            // Every loaded model is checked against every hero of every player by model name. The
            // skill data for a model is loaded once per matching hero, so two heroes sharing a
            // model load it twice.
            Dictionary<int, ModelTplData> dicModelDatas = monsterData.GetModelDatas();

            foreach (var item in dicModelDatas)
            {
                ModelTplData modelTplData = item.Value;
                for (int i = 0; i < playerSeeds.Count; i++)
                {
                    for (int k = 0; k < playerSeeds[i].lstHeros.Count; k++)
                    {
                        LSHeroSeedData heroSeedData = playerSeeds[i].lstHeros[k];
                        
                        HeroTplData heroTime = monsterData.GetheroTempData(heroSeedData.templateID);
                        if (heroTime.strModelName.Equals(modelTplData.strModelName))
                        {
                            monsterData.LoadSkillActingSkill(modelTplData);
                            DataLayer.Instance.skillTplata.OnLoadPartSkill(modelTplData);
                        }
                    }
                }
            }
        }

        public void LoadSkillExEntity()
        {
            // Skill-extend entities are chosen by the game's current match type.
            MatchType matchType = game.GameModel.matchType;
            EntityTempData monsterData = DataLayer.Instance.entityTempData;
            monsterData.LoadSkillExtandEntity(matchType);
        }

        #endregion

        /// <summary>
        /// 预加载剧情Asset
        /// 找到每个stage配置的剧情，预加载剧情上的其他角色的Asset（PVM除外-由外部控制后续处理）
        /// </summary>
        /// <param name="copyInfo"></param>
        private void PreLoadScenarioAsset(sCopyInfo copyInfo)
        {
            // Without copy info there are no stages to scan, so no scenario assets are queued.
            if (copyInfo == null)
                return;
            //根据PVE关卡
            foreach (int sceneid in copyInfo.dictStage.Keys)
            {
                // Scans every stage of the copy, not just the scene being loaded, following
                // trigger units to scenario units to actors.
                StageTrigger stageTrigger = DataLayer.Instance.scenarioData.GetStageTrigger(sceneid);
                if (stageTrigger != null)
                {
                    foreach (Stage_TriggerUnit unit in stageTrigger.m_stageTrigger)
                    {
                        ScenarioUnit scenarioUnit =
                            DataLayer.Instance.scenarioData.GetScenarioUnit(unit.nScenarioID);
                        if (scenarioUnit != null)
                        {
                            //step part
                            foreach (StepUnit unitStep in scenarioUnit.listStep)
                            {
                                // Only actors whose show type is Hero are preloaded; nShowID is a
                                // string and goes through int.Parse.
                                foreach (ActorUnit unitActor in unitStep.listActorUnit)
                                {
                                    if (unitActor.nShowType == (int) eShowType.Hero)
                                    {
                                        //加载角色Asset
                                        PreLoadHeroAsset(int.Parse(unitActor.nShowID));
                                    }
                                }
                            }
                            // End steps are scanned the same way as the normal steps, so heroes
                            // that appear only at the end are queued too.
                            foreach (StepUnit unitStep in scenarioUnit.listEndStep)
                            {
                                foreach (ActorUnit unitActor in unitStep.listActorUnit)
                                {
                                    if (unitActor.nShowType == (int) eShowType.Hero)
                                    {
                                        //加载角色Asset
                                        PreLoadHeroAsset(int.Parse(unitActor.nShowID));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 预加载主角Asset
        /// </summary>
        /// <param name="templateId"></param>
        private void PreLoadHeroAsset(int templateId)
        {
            // A template ID with no entity data is skipped.
            EntityTplData heroData = DataLayer.Instance.entityTempData.GetEntityTempByID(templateId);
            if (heroData != null)
            {
                heroData.PreLoad(this, eUseEnvir.Battle, game.GameModel.matchType);
            }
        }

        /// <summary>
        /// 预加载所有玩家出战（按数据Team列表数据）英雄的Asset
        /// </summary>
        protected void LoadScenePlayerHero()
        {
            // Nothing is queued when the game or its seed data is missing.
            if (game == null || game.BattleSeedData == null)
                return;

            MatchType matchType = game.GameModel.matchType;
            
            List<LSPlayerSeedData> playerSeeds = game.BattleSeedData.listPlayerSeeds;
            List<LSHeroSeedData> heroSeedData = null;
            
            int nPlayerTotal = playerSeeds.Count;
            int nHeroCount = 0;
            // Every hero of every player is preloaded with the game's match type, and then their
            // avatar and skill assets are queued.
            for (int i = 0; i < nPlayerTotal; ++i)
            {
                heroSeedData = playerSeeds[i].lstHeros;
                nHeroCount = heroSeedData.Count;
                
                for (int j = 0; j < nHeroCount ; ++j)
                {
                    EntityTplData heroData = DataLayer.Instance.entityTempData.GetEntityTempByID(heroSeedData[j].templateID);
                    heroData.PreLoad(this, eUseEnvir.Battle, matchType);
                    
                    // Fashion avatar assets are queued only for a nonzero avatar ID and when the
                    // global flag does not force original avatars.
                    if (heroSeedData[j].fashionAvatarID != 0 && !LSAvatar.AlwaysUseOriginaAvatar)
                    {
                        var avatar =
                            DataLayer.Instance.avaterData.GetAvatarInfoById(heroSeedData[j].fashionAvatarID);
                        if (avatar != null)
                        {
                            // The strings "0" and "n" both mean no asset for each avatar field.
                            if (avatar.strMainAssetID != "0" && avatar.strMainAssetID != "n")
                            {
                                // The main asset, shadow texture and specular texture also queue a
                                // "_2p" variant; main asset X queues both X and X_2p.
                                AddPreLoadAsset(avatar.strMainAssetID);
                                AddPreLoadAsset($"{avatar.strMainAssetID}_2p");
                            }
                            if (avatar.strRealModelID != "0" && avatar.strRealModelID != "n")
                            {
                                AddPreLoadAsset(avatar.strRealModelID);
                            }
                            if (avatar.strMainTexture != "0" && avatar.strMainTexture != "n")
                            {
                                AddPreLoadAsset(avatar.strMainTexture);
                            }
                            if (avatar.strShadowTexture != "0" && avatar.strShadowTexture != "n")
                            {
                                AddPreLoadAsset(avatar.strShadowTexture);
                                AddPreLoadAsset($"{avatar.strShadowTexture}_2p");
                            }
                            if (avatar.strILMTexture != "0" && avatar.strILMTexture != "n")
                            {
                                AddPreLoadAsset(avatar.strILMTexture);
                            }
                            if (avatar.strSpecularTexture != "0" && avatar.strSpecularTexture != "n")
                            {
                                AddPreLoadAsset(avatar.strSpecularTexture);
                                AddPreLoadAsset($"{avatar.strSpecularTexture}_2p");
                            }
                        }
                    }
                    // Each skill is looked up at level 1 through a ref parameter, and oTemp stays
                    // null when no data is found.
                    if (heroSeedData[j] != null && heroSeedData[j].lstSkills != null)
                    {
                        int nSkillNum = heroSeedData[j].lstSkills.Count;
                        for (int index = 0; index < nSkillNum; index++)
                        {
                            XplSkillTemplateNew.StructSkillTemplateNew oTemp = null;
                            SkillTemplateData skillData = DataLayer.Instance.skillTplata;
                            skillData.GetSkillData(heroSeedData[j].lstSkills[index].id,1,ref oTemp);
                            // Video asset, name atlas and UI sound are queued only when they are
                            // not empty.
                            if (oTemp != null && oTemp.m_oVideoData != null)
                            {
                                if (!oTemp.m_oVideoData.m_strstrVideoAsset.IsEmpty())
                                {
                                    AddPreLoadAsset(oTemp.m_oVideoData.m_strstrVideoAsset); 
                                }
                                if (!oTemp.m_oVideoData.m_strSkillNameAtlas.IsEmpty())
                                {
                                    AddPreLoadAsset(oTemp.m_oVideoData.m_strSkillNameAtlas);
                                }
                                if (!oTemp.m_oVideoData.m_strHetiUISound.IsEmpty())
                                {
                                    AddPreLoadAsset(oTemp.m_oVideoData.m_strHetiUISound);
                                }
                            }
                            // Commander assets are queued per skill ID on the hero's own template
                            // data.
                            if (oTemp != null)
                                heroData.PreLoadCommanderBySkillID(this, oTemp.m_nSkillID, matchType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重新读取数据表，预加共有特效
        /// </summary>
        /// <param name="preload"> LSScenePreLoad输入的时候传入this指针 </param>
        protected void PreLoadCrack(IPreLoad preload)
        {
            // The crit effect is queued before the common data adds its own entries.
            preload.AddPreLoadEffect(GlobleDefine.CritEffID);
            // Later calls reuse the cached common data and skip the DataLayer lookup.
            if (m_dataCommon != null)
            {
                m_dataCommon.PreLoad(preload);
            }
            else
            {
                m_dataCommon = DataLayer.Instance.commonData;
                m_dataCommon.PreLoad(preload);
            }
        }

        /// <summary>
        /// 预加载 Guide_Touch_Panel
        /// </summary>
        /// <param name="copyId"></param>
        protected void PreloadTouchGuidePanel(int copyId)
        {
            // Scans every guide serial; only serials whose copyId matches are used.
            var guideNewData = DataLayer.Instance.guideNewData;
            var allGuideSerialData = guideNewData.GetGuideSerialStepData();
            for (var i = 0; i < allGuideSerialData.Count; i++)
            {
                var guideSerialData = allGuideSerialData[i];
                if (guideSerialData.copyId == copyId)
                {
                    var stepList = guideSerialData.stepList;
                    for (int j = 0; j < stepList.Count; j++)
                    {
                        var guideSetp = stepList[j];
                        // Within a matching serial, only steps whose SerialId equals that serial's
                        // Id queue their dyAddUIKey.
                        if (guideSetp.SerialId == guideSerialData.Id)
                        {
                            var addUIKey = guideSetp.dyAddUIKey;
                            AddPreLoadAsset(addUIKey);
                        }
                    }
                }
            }
            
        }

        #region 预加载接口实现

        /// <summary>
        /// 销毁LSSceneAnimator里的动画
        /// </summary>
        /// <param name="bSceneOnly">是否只销毁场景里的动画</param>
        public virtual void UnloadScene(bool bSceneOnly = true)
        {
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Pool-targeted asset queue; empty here, like the other Add methods without a body.
        /// </summary>
        public virtual void AddPreLoadAsset(string strAssetID, string preLoad_poolName)
        {
        }

        public virtual void AddPreLoadAsset(string strAssetID)
        {
        }

        public virtual void AddToGlobalTplAssetId(int templateID, int eUseEnvir, int matchType, bool isWatchEntity)
        {
        }

        public virtual void AddPreLoadAssets(List<string> strAssetIDs)
        {
        }

        public virtual void AddPreLoadEffect(string strEffectID)
        {
        }

        public virtual void AddEffectImage(string strAssetID)
        {
        }

        /// <summary>
        /// Looks up the commander template and preloads it with match type -1 instead of the game's
        /// match type; an unknown ID is skipped.
        /// </summary>
        public virtual void AddPreLoadCommander(int nCommanderID)
        {
            EntityTempData monsterData = DataLayer.Instance.entityTempData;
            CommanderTplData tmpData = monsterData.GetCommanderTplData(nCommanderID);
            if (tmpData != null)
            {
                tmpData.PreLoad(this, eUseEnvir.Battle, (MatchType) (-1));
            }
        }

        /// <summary>
        /// Null names are skipped; otherwise the model reader is requested from the game's data
        /// collection and the result is not kept.
        /// </summary>
        public virtual void AddProLoadLSModel(string strModelName)
        {
            if (strModelName != null)
            {
                game.DataCollection.GetModelReader(strModelName);
            }
        }

        public virtual void AddPreLoadAudio(string strAudioID)
        {
        }

        public virtual void AddPreLoadBehaviorTree(string treeName)
        {
            // Null or empty tree names are ignored; any other name is loaded into the behaviac
            // workspace.
            if (string.IsNullOrEmpty(treeName))
                return;
            behaviac.Workspace.Instance.LoadBehaviorTree(treeName);
        }

        #endregion

        /// <summary>
        /// Empty hook; nothing in this class clears monster data.
        /// </summary>
        public virtual void ClearMonsterData()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        /// <summary>
        /// Empty activation hook with no callers in this class.
        /// </summary>
        public virtual void AcitvePreLoad()
        {
        }
    }
}
