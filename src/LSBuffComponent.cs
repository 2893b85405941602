/*
 * Abstract base for buff components, each tied to a BuffInstance parent and an LSEntity. Battle
 * events reach it through the hook methods, which do nothing unless a subclass overrides them.
 * Overwrite copies another component's state into this one, reusing the existing parent object
 * where it can.
 */
using ProtoBuf;
namespace BattleLogic
{
    public abstract partial class LSBuffComponent : LSBase_Entity
    {

        public int buffAttrID;
        private BuffInstance parent;
        private LSEntity entityLogic;

        public abstract void OnEnter();
        public abstract void OnExit();

        /// <summary>
        /// Only stores the game; parms is unused here, so overrides must call base for game to be
        /// set.
        /// </summary>
        public virtual void OnInit(LSGame game, string[] parms)
        {
            this.game = game;
        }
        public virtual void OnUpdate(){}
        public virtual void OnBeHit(LSHitContext context){}
        public virtual void OnBeAttackBoxHit(LSHitContext context){}
        public virtual void OnTick(){}
        public virtual void OnAddCount(){}
        public virtual void OnResetTime(){}
        public virtual void OnReleaseCount(){}
        public virtual void OnUseSkill(int skillid) { }
        public virtual void OnBeforeKilled(){}
        public virtual void OnAfterKilled(){}
        public virtual void OnSufferedPhysical(){}
        public virtual void OnAddHp(){}
        public virtual void OnRevive(){}
        public virtual void OnHitOther(LSHitContext context){}
        
        public virtual string ParamString() {
            return "";
        }

        public void OnRemoveBuff(int buffId) {
            if (buffId <= 0) { return; }
            if(EntityLogic == null) { return; }
        }

        public BuffInstance Parent { get {
                return parent;
            } set {
                parent = value; 
            } }
        public LSEntity EntityLogic { get {
                return entityLogic;
            } set {
                entityLogic = value;
            } }

        /// <summary>
        /// Returns at once when LSBase.HasOverwrite(this) is true. If other is not an
        /// LSBuffComponent, no fields are copied, but the base and custom steps still run.
        /// </summary>
        public override void Overwrite(LSBase_Entity other) {
            if (LSBase.HasOverwrite(this)) { return; }
            LSBuffComponent source = other as LSBuffComponent;
            if (source != null) {
                buffAttrID = source.buffAttrID;
                if (source.parent == null) {
                    parent = null;
                } else {
                    // Creates a BuffInstance only when none exists, then copies the source's
                    // parent into it in place.
                    if (parent == null) { parent = new BuffInstance(); }
                    parent.Overwrite(source.parent);
                }
                entityLogic = SnapshotHelper.Overwrite_LSEntity(entityLogic, source.entityLogic);
            }
            // Base fields are copied after this class's own fields, and Overwrite_Custom runs
            // last.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        protected LSBuffComponent() {
        }

    }
}
