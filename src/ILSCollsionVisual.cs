/*
 * Callbacks a collision display implements: a box registered with its type, a box unregistered,
 * and a box shown or hidden.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 碰撞盒的表现接口（调试显示碰撞盒）。逻辑层只通知，不依赖其结果，也不参与快照。
    /// </summary>
    public interface ILSCollsionVisual
    {
        void OnBoxRegisted(LSBox box, LSCollideBoxType type);
        void OnBoxUnregisterd(LSBox box);
        void OnShowOrHideBox(LSBox box, bool show);
    }
}
