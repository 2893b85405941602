/*
 * Provides the base for buff systems attached to an entity. OnInit stores the game and the owning
 * entity, and subclasses must supply OnEnter and OnExit. The other hooks do nothing unless
 * overridden. Overwrite copies both entity references from another instance, then defers to the
 * base class and Overwrite_Custom.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public abstract class LSBuffBaseSystem : LSBase_Entity
    {
        /// <summary>
        /// OnInit sets this together with entityLogic. The EntityLogic setter changes only
        /// entityLogic, so the two can later differ: LSBuffConditionSystem reads m_parent, while
        /// the UI system reads EntityLogic.
        /// </summary>
        protected LSEntity m_parent = null;
        public abstract void OnEnter(LSBuffInstanceData buffData);
        public abstract void OnExit(LSBuffInstanceData buffData);

        private LSEntity entityLogic;
        public LSEntity EntityLogic
        {
            get { return entityLogic; }
            set { entityLogic = value; }
        }

        /// <summary>
        /// This must run before any hook that touches m_parent or EntityLogic, since both start out
        /// null.
        /// </summary>
        public virtual void OnInit(LSGame game, LSEntity entity)
        {
            this.game = game;
            m_parent = entity;
            entityLogic = entity;
        }

        public virtual void OnUpdate(LSBuffInstanceData buffData) { }
        public virtual void OnBeHit(LSHitContext context) { }

        public virtual void OnBeAttackBoxHit(LSHitContext context) { }

        public virtual void OnTick() { }

        public virtual void OnAddCount(LSBuffInstanceData buffData) { }
        public virtual void OnResetTime(LSBuffInstanceData buffData) { }
        public virtual void OnReleaseCount(LSBuffInstanceData buffData) { }
        public virtual void OnStacksChange(LSBuffInstanceData buffData) { }
        public virtual void OnUseSkill(int skillid) { }
        public virtual void OnBeforeKilled() { }
        public virtual void OnAfterKilled() { }
        public virtual void OnSufferedPhysical() { }
        public virtual void OnAddHp() { }
        public virtual void OnRevive() { }
        public virtual void OnHitOther(LSHitContext context) { }
        public virtual string ParamString() { return ""; }


        // 继承下来的依赖属性
        public override void Overwrite(LSBase_Entity other)
        {
            // When this object is already marked as overwritten, the entity fields, the base
            // fields and Overwrite_Custom are all skipped on this call.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSBuffBaseSystem)
            {
                LSBuffBaseSystem target = other as LSBuffBaseSystem;
                m_parent = SnapshotHelper.Overwrite_LSEntity(m_parent, target.m_parent);
                entityLogic = SnapshotHelper.Overwrite_LSEntity(entityLogic, target.entityLogic);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
