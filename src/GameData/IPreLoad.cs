using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// 预加载接口: what templates and tables call to name the assets a battle or an entity needs.
    /// LSScenePreLoad (the scene) and LSPreload (one entity) implement it; the visual layer decides what loading means.
    /// </summary>
    public interface IPreLoad
    {
        /// <summary>添加需要预加载的资源id</summary>
        void AddPreLoadAsset(string strAssetID);

        /// <summary>添加需要预加载的资源id, into the named pool</summary>
        void AddPreLoadAsset(string strAssetID, string preLoad_poolName);

        /// <summary>添加需要预加载的资源id</summary>
        void AddPreLoadAssets(List<string> strAssetIDs);

        /// <summary>把模板的动态资源关系 添加到全局关系中</summary>
        void AddToGlobalTplAssetId(int templateID, int eUseEnvir, int matchType, bool isWatchEntity);

        /// <summary>预加载特效</summary>
        void AddPreLoadEffect(string strEffectID);

        /// <summary>预加载特效贴图</summary>
        void AddEffectImage(string strAssetID);

        /// <summary>加载指挥官</summary>
        void AddPreLoadCommander(int nCommanderID);

        /// <summary>预加载3d模型</summary>
        void AddProLoadLSModel(string strModelName);

        /// <summary>预加载声音</summary>
        void AddPreLoadAudio(string strAudioID);

        /// <summary>添加预加载BehaviorTree</summary>
        void AddPreLoadBehaviorTree(string treeName);
    }
}
