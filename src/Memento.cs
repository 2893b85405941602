/*
 * Wraps one sFightResult as snapshot data. Overwrite copies another memento's result through
 * BattleLogicExtension and is skipped once OverwriteManager.HasOverwrite reports this instance.
 */
using GameData;

namespace BattleLogic
{
    public class Memento : GFramework.ISnapshotData
    {
        private sFightResult result;
        public Memento()
        {
        }

        public Memento(sFightResult result)
        {
            this.result = result;
        }

        public sFightResult getFightResult()
        {
            return result;
        }

        public virtual void Overwrite(Memento other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            result = BattleLogicExtension.Overwrite(result, other.result);
            Overwrite_Custom(other);
        }
    }
}
