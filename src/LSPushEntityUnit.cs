/*
 * Links one entity to two path flags used when pushing the map.
 */
namespace BattleLogic
{
    /// <summary>
    /// 推图实体单元
    /// </summary>
    public struct LSPushEntityUnit
    {
        public LSEntity entity;
        public bool bInPath;
        public bool bPathOK;
    }
}
