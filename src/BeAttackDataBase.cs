/*
 * Base snapshot type for attack data: Reset and OverrideData do nothing here, and Overwrite hands
 * the source to Overwrite_Custom unless OverwriteManager.HasOverwrite reports this object.
 */
using DeepCopy;


namespace BattleLogic
{
    [Snapshot]
    public class BeAttackDataBase : GFramework.ISnapshotData
    {
        public virtual void Reset()
        {
        }

        public virtual void OverrideData(BeAttackDataBase data)
        {
        }
    
        public virtual void Overwrite(BeAttackDataBase other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            Overwrite_Custom(other);

        }
    
    }
}
