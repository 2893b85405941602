/*
 * Base state for a lockstep entity component. Init binds the owning game and entity, and virtual
 * hooks cover pooling and destruction. Snapshot capture and restore write this object into a
 * shared byte buffer through a ref offset. Overwrite copies Parent through SnapshotHelper, then
 * lets Overwrite_Custom copy the game reference and any subclass extras.
 */
using GFramework;
using libLockstep;

namespace BattleLogic
{
    public abstract class EntityComponentData : LSBase, ISnapshotable
    {
        public LSEntity Parent;

        public virtual void Init(LSGame game, LSEntity parent)
        {
            this.game = game;
            Parent = parent;
        }
        public virtual void InitOnGetFromPool(object param){ }

        public virtual void ResetOnRecycleByPool(){ }
        

        public virtual void Destroy() {  }

        #region 回滚相关

        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }

        public virtual void OverrideData(EntityComponentData data) { }

        #endregion

        public virtual void Overwrite_Custom(EntityComponentData other)
        {
            game = other.game;
        }
        
        public virtual void VerifyOverwrite(string path, EntityComponentData other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-Parent", path), Parent, other.Parent);
        }

        /// <summary>
        /// Nothing is copied when HasOverwrite(this) is true. Parent goes through
        /// SnapshotHelper.Overwrite_LSEntity rather than plain assignment.
        /// </summary>
        public virtual void Overwrite(EntityComponentData other)
        {
            if(HasOverwrite(this))
                return ;

            Parent = SnapshotHelper.Overwrite_LSEntity(Parent, other.Parent);
            Overwrite_Custom(other);
        }
    }
}
