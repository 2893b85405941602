/*
 * Singleton pick-data loader. GetPickData returns a new empty LSPickDataHolder on every call, and
 * the render-setting and unload hooks do nothing.
 */
using GameData;

namespace BattleLogic
{
    public class LSGroundPickLoader : LSSingleton<LSGroundPickLoader>
    {
        public virtual LSPickDataHolder GetPickData(string strAssetID)
        {
            return new LSPickDataHolder();
        }

        public virtual void SetPickRenderSetting()
        {
            
        }

        public virtual void UnloadPickData(string strAssetID)
        {
            
        }
    }
}
