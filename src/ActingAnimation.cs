/*
 * Holds one entry of an action's animation list: which animation to play, on which symbol, from
 * which frame, and whether to go straight on to the next. Overwrite copies all four fields from
 * another entry.
 */
using DeepCopy;
using GFramework;

namespace BattleLogic
{
    /// <summary>播放动作数据</summary>
    public partial class ActingAnimation : ISnapshotData
    {
        public string animationId;     //动作Id
        public string symbolName;      //骨骼名称
        public int startFrame;         //目标动作开始帧
        public bool autoNext;          //立刻播放下一个动作

        public virtual void Overwrite(ActingAnimation other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.animationId = other.animationId;
            this.symbolName = other.symbolName;
            this.startFrame = other.startFrame;
            this.autoNext = other.autoNext;
            this.Overwrite_Custom(other);
        }
    }
}
