/*
 * Base class for per-entity systems that hold a parent entity and a game reference. These are set
 * either by the two-argument constructor or by Init after the parameterless one. Snapshot capture
 * and restore write and read this object at a shared buffer offset, and Overwrite copies the
 * parent from another instance.
 */
using GFramework;

namespace BattleLogic
{
    /// <summary>
    /// 单体系统的基类
    /// </summary>
    public class EntitySystemBase : LSBase, ISnapshotable
    {
        protected LSEntity Parent;
        #region IGenerateVerify

        public virtual void VerifyOverwrite(string path, EntitySystemBase other)
        {
            SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-Parent", Parent, other.Parent);
        }
        #endregion
        public EntitySystemBase()
        {
        }

        public EntitySystemBase(LSGame game, LSEntity entity) : base(game)
        {
            Parent = entity;
            this.game = game;
        }

        public void Init(LSGame game, LSEntity Parent)
        {
            this.Parent = Parent;
            this.game = game;
        }

        public virtual void Update()
        {
        }

        public virtual void UpdateVisual()
        {
        }

        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            // offset is passed by ref, so successive calls on one buffer lay objects end to end.
            // Restore must read them in the same order.
            SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }

        public virtual void Overwrite_Custom(EntitySystemBase other)
        {
        }

        public virtual void Overwrite(EntitySystemBase other)
        {
            if (HasOverwrite(this)) return;
            Parent = SnapshotHelper.Overwrite_LSEntity(Parent, other.Parent);
            Overwrite_Custom(other);
        }
    }
}
