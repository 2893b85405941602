/*
 * Holds an attack's hit-flash data in the damage snapshot; Overwrite copies from another instance,
 * and VerifyOverwrite checks nothing.
 */
using BattleLogic;
using GFramework;

namespace GameData
{
    /// <summary>
    /// 一次攻击附带的受击闪烁数据（随 LSDamageData 快照；逻辑不读其内容，只保留引用与类型）。
    /// </summary>
    public class STwinkleData : ISnapshotData
    {
        public virtual void Overwrite(STwinkleData other)
        {
            // Skips the copy when OverwriteManager.HasOverwrite reports this instance.
            if (OverwriteManager.HasOverwrite(this))
                return;

            Overwrite_Custom(other);
        }

        public virtual void VerifyOverwrite(string path, STwinkleData other)
        {
        }
    }
}
