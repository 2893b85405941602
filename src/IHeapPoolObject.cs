/*
 * Pooled objects are initialized when fetched and reset when recycled.
 */
namespace BattleLogic
{
    /// <summary>
    /// 可由对象池复用的对象接口
    /// </summary>
    public interface IHeapPoolObject
    {
        void InitOnGetFromPool(object param);
        void ResetOnRecycleByPool();
    }
}
