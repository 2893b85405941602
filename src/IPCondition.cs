/*
 * Base class for passive-skill trigger conditions: the group calls Bind, Update, ResetData and
 * Unbind on each, and every default hook does nothing, with Evaluate returning false.
 */
namespace BattleLogic
{
    public class IPCondition : LSBase_Entity
    {
        /// <summary>
        /// Not copied by Overwrite; PassiveTriggerConditionGroup.Overwrite_Custom sets both fields
        /// again.
        /// </summary>
        [IgnoreSnapshot]
		public LSEntity		_owner;
		[IgnoreSnapshot]
		public PassiveTriggerConditionGroup _pConditionGroup;

        public IPCondition(){}
        public IPCondition(LSEntityWorld entityWorld):base(entityWorld){}       
        
        public virtual void Bind(LSEntity entity){ }
        public virtual void Unbind(){}
		public virtual void Update(){}
        public virtual bool Evaluate()
        {
            return false;
        }
        public virtual void ResetData() { }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is IPCondition)
            {
                IPCondition typedThing = other as IPCondition;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
