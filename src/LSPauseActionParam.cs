/*
 * Snapshot-able settings for a frame pause: game-over type, screen effect, UI tip and boss flag.
 */
using GFramework;

namespace BattleLogic
{
    /// <summary>
    /// 顿帧时的一些参数
    /// </summary>
    public class LSPauseActionParam : ISnapshotData
    {
        public FFGameOverType type;
        public bool showScreenEffect = false;/*是否显示屏效*/
        public bool showUITip = true;//是否显示提示文本
        public bool hasBoss = true;
    }
}
