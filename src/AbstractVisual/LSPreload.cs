/*
 * Starts asset preloading for an entity's template and then tells the owning entity that loading
 * is over. On Init and on reuse from a pool it resolves the template data, falling back to
 * ParseMonsterData when GetEntityTempByID returns null. It then either hands this component to the
 * template's PreLoad or reuses an asset list cached in LSVisualhelper under the same template,
 * environment, match type and watch flag. Every path ends in AcitvePreLoad, which calls
 * CheckFinished and sends MSG_LOADOVER with the template's animation name to Parent. LSVisual
 * registers OnPreLoadOK under that same message id.
 */
using BattleLogic;
using GameData;
using System.Collections.Generic;
namespace AbstractVisual
{
    public class LSPreload : LSVisualComponent, IPreLoad
    {
        protected EntityTplData m_tplData = null;
        protected eUseEnvir m_eEnvir = default(eUseEnvir);
        protected int lastTemplateID = -1;
        public override void Init(LSGame game, object obj)
        {

            base.Init(game, obj);
            // A template id of 0 skips all preloading, so Init sends no MSG_LOADOVER for such an
            // entity.
            if (Parent.TemplateID == 0)
                return;
            // Support loading effects ahead of time
            var entityTempData = DataLayer.Instance.entityTempData;
            var tempId = Parent.TemplateID;

            m_tplData = entityTempData.GetEntityTempByID(tempId);
            if (m_tplData == null)
            {
                // Used when the template table has no entry for this id, so m_tplData is resolved
                // either way.
                m_tplData = entityTempData.ParseMonsterData(tempId);
            }
            entityTempData.CheckFinishBuddySkillLoad(tempId);

            m_eEnvir = eUseEnvir.Report;

            MatchType type = game.GameModel.matchType;
            // Hands this component to the template's PreLoad together with the Report environment,
            // the match type and whether the parent is a watch entity.
            m_tplData.PreLoad(this, m_eEnvir, type, Parent.IsWatchEntity);
            AcitvePreLoad();
        }
        public override void InitOnGetFromPool(object param)
        {
            var entityTempData = DataLayer.Instance.entityTempData;
            var tempId = Parent.TemplateID;

            m_tplData = entityTempData.GetEntityTempByID(tempId);
            if (m_tplData == null)
            {
                m_tplData = entityTempData.ParseMonsterData(tempId);
            }
            entityTempData.CheckFinishBuddySkillLoad(tempId);

            m_eEnvir = eUseEnvir.Report;
            MatchType type = game.GameModel.matchType;

            List<string> assetIds = null;
            // A cached asset list for the same four-part key lets a pooled entity skip the
            // template's PreLoad. The key casts m_eEnvir and type to int to match LSVisualhelper's
            // PreloadAssetsParam, and unlike Init this path has no check for template id 0.
            if (LSSingleton<LSVisualhelper>.Instance.TryGetParam(tempId, (int)m_eEnvir, (int)type, Parent.IsWatchEntity, out assetIds))
            {
                AddPreLoadAssets(assetIds);
                AcitvePreLoad();
            }
            else
            {
                m_tplData.PreLoad(this, m_eEnvir, type, Parent.IsWatchEntity);
                AcitvePreLoad();
            }
        }
        public override void ResetOnRecycleByPool()
        {
            // Dropping the template reference means the next InitOnGetFromPool looks it up again
            // for whatever TemplateID the parent has at that time.
            m_tplData = null;
        }
        // @IPreLoad
        public virtual void PreLoadByOther(int nTplID, Callback<int> callBackLoad)
        {

            var entityTempData = DataLayer.Instance.entityTempData;
            m_tplData = entityTempData.GetEntityTempByID(nTplID);
            if (m_tplData == null)
                m_tplData = entityTempData.ParseMonsterData(nTplID);
            AcitvePreLoad();
        }
        public virtual void AcitvePreLoad()
        {
            CheckFinished();
        }
        public virtual void CheckFinished()
        {
            // Without a parent there is nobody to notify, so the load-over message is skipped.
            if (Parent != null)
            {
#pragma warning disable 612
                Parent.ProcessMsg(LSConstValue.MSG_LOADOVER, m_tplData.GetAniName(false));
#pragma warning restore 612
            }
        }
        // @IPreLoad
        public virtual bool PreLoadOK()
        {
            // Reports loading as complete in this class, whatever assets were registered.
            return true;
        }
        /// ------------------------------------并不满足以上需求了，所以增加下面这些方法----------------------------

        // 添加需要预加载的资源id
        public virtual void AddPreLoadAsset(string strAssetID)
        {
        }

        // 把模板的动态资源关系 添加到全局关系中
        public virtual void AddToGlobalTplAssetId(int templateID, int eUseEnvir, int matchType, bool isWatchEntity)
        {
        }

        // 添加需要预加载的资源id
        public virtual void AddPreLoadAssets(List<string> strAssetIDs)
        {
        }

        // 添加需要预加载的资源id
        public virtual void AddPreLoadAsset(string strAssetID, string preLoad_poolName)
        {
        }

        // 预加载声音
        public virtual void AddPreLoadAudio(string strAudioID)
        {
        }

        // 预加载特效
        public virtual void AddPreLoadEffect(string strEffectID)
        {

        }

        // 预加载3d模型
        public virtual void AddProLoadLSModel(string strModelName)
        {

        }

        // 预加载特效贴图
        public virtual void AddEffectImage(string strAssetID)
        {
          

        }

        // 加载指挥官
        public virtual void AddPreLoadCommander(int nCommanderID)
        {

        }


        // 释放bundle
        public virtual void UnLoadAsset()
        {

        }

        // 排除某些资源释放bundle
        public virtual void DoDelAsset(List<string> except)
        {
        }

        // 添加预加载BehaviorTree
        public virtual void AddPreLoadBehaviorTree(string treeName)
        {
      
        }

        public virtual List<string> GetCurUseAsset()
        {
            // Returns a new empty list on each call, so callers may modify it freely.
            return new List<string>();
        }
    }
}
