/*
 * Singleton that stores, per template id, use environment, match type and watch flag, the list of
 * asset ids to preload; it also exposes empty layer-setting hooks. LSPreload calls TryGetParam on
 * reuse from a pool and skips the template's own PreLoad when a list is cached. Every lookup fills
 * the shared tempParam struct and uses it as the dictionary key. Because the key is a struct, the
 * dictionary stores a copy, so reusing tempParam does not disturb earlier entries.
 */
using GameData;
using System.Collections.Generic;
using System;

namespace AbstractVisual
{
    /// <summary>
    /// 实现引擎效果和表现效果的隔离 
    /// </summary>
    public class LSVisualhelper : LSSingleton<LSVisualhelper>
    {
        #region layer
        //实现根据layer名称设置layer
        public virtual void SetLayer(string strLayer, object gameObj)
        {
          
        }

        public virtual void SetLayer(int nLayer, object gameObj)
        {

        }
        #endregion

        /// <summary>
        /// 预加载依赖资源
        /// </summary>
        protected PreloadAssetsParam tempParam = new PreloadAssetsParam();
        /// <summary>
        /// Keys compare on all four fields through IEquatable, so the same template under a
        /// different match type or watch flag gets its own list.
        /// </summary>
        protected Dictionary<PreloadAssetsParam, List<string>> preloadAssetsParams = new Dictionary<PreloadAssetsParam, List<string>>();

        public struct PreloadAssetsParam : IEquatable<PreloadAssetsParam>
        {
            public int templateID;
            public int eUseEnvir;
            public int matchType;
            public bool isWatchEntity;

            public PreloadAssetsParam(int templateID, int eUseEnvir, int matchType, bool isWatchEntity)
            {
                this.templateID = templateID;
                this.eUseEnvir = eUseEnvir;
                this.matchType = matchType;
                this.isWatchEntity = isWatchEntity;
            }

            public override int GetHashCode()
            {
                // Combines the same four fields that Equals compares, so equal keys always hash
                // alike.
                return (templateID, eUseEnvir, matchType, isWatchEntity).GetHashCode();
            }

            public override bool Equals(object obj)
            {
                 return base.Equals(obj);
            }

            public bool Equals(PreloadAssetsParam other)
            {
                return templateID == other.templateID
                    && eUseEnvir == other.eUseEnvir
                    && matchType == other.matchType
                    && isWatchEntity == other.isWatchEntity;
            }
        }

        /// <summary>
        /// 添加预加载依赖资源的key
        /// </summary>
        public virtual void AddPreloadParam(int templateID, int eUseEnvir, int matchType, bool isWatchEntity, string assetId)
        {
            tempParam.templateID = templateID;
            tempParam.eUseEnvir = eUseEnvir;
            tempParam.matchType = matchType;
            tempParam.isWatchEntity = isWatchEntity;
            if (preloadAssetsParams.ContainsKey(tempParam))
            {
                // This overload appends without a duplicate check, so adding "a" twice leaves it
                // in the list twice.
                preloadAssetsParams[tempParam].Add(assetId);
            }
            else
            {
                preloadAssetsParams.Add(tempParam, new List<string> { assetId });
            }
        }

        public virtual void AddPreloadParam(int templateID, int eUseEnvir, int matchType, bool isWatchEntity, List<string> assetIds)
        {
            tempParam.templateID = templateID;
            tempParam.eUseEnvir = eUseEnvir;
            tempParam.matchType = matchType;
            tempParam.isWatchEntity = isWatchEntity;
            if (preloadAssetsParams.ContainsKey(tempParam))
            {
                List<string> _assetIds = preloadAssetsParams[tempParam];
                for(int i = 0; i < assetIds.Count; i ++)
                {
                    // Merges into the existing list, skipping ids already present: existing [a]
                    // plus [a, b] becomes [a, b].
                    if (! _assetIds.Contains(assetIds[i]))
                        _assetIds.Add(assetIds[i]);
                }
            }
            else
            {
                // Stores a copy of assetIds, so later changes to the caller's list do not reach
                // the cache.
                preloadAssetsParams.Add(tempParam, new List<string>(assetIds));
            }
        }

        public virtual void RemovePreloadParam(int templateID, int eUseEnvir, int matchType, bool isWatchEntity)
        {
            tempParam.templateID = templateID;
            tempParam.eUseEnvir = eUseEnvir;
            tempParam.matchType = matchType;
            tempParam.isWatchEntity = isWatchEntity;
            preloadAssetsParams.Remove(tempParam);
        }

        public virtual bool TryGetParam(int templateID, int eUseEnvir, int matchType, bool isWatchEntity, out List<string> preloadAssetsParam)
        {
            tempParam.templateID = templateID;
            tempParam.eUseEnvir = eUseEnvir;
            tempParam.matchType = matchType;
            tempParam.isWatchEntity = isWatchEntity;
            // Returns the stored list itself rather than a copy, so a caller that adds to it
            // changes the cached entry. On a miss it returns false and sets the list to null.
            return preloadAssetsParams.TryGetValue(tempParam, out preloadAssetsParam);
        }

        public virtual void ClearPreloadParam()
        {
            // Empties every cached asset list at once.
            preloadAssetsParams.Clear();
        }

    }
}
