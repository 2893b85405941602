/*
 * Passive trigger condition that PassiveSkillConditionFactory builds for the attribute trigger
 * type; each hook is empty and Evaluate returns false, so it never reports a trigger to its group.
 */
namespace BattleLogic
{
    public class AttributeTriCondition : IPCondition
    {
        /// <summary>
        /// The constructor stores neither parent nor entity, so _owner and _pConditionGroup stay
        /// unset until a group's Overwrite_Custom assigns them.
        /// </summary>
        public AttributeTriCondition(PassiveTriggerConditionGroup parent, LSEntity entity,string param):base(entity.EntityWorld)
        {

        }

        public override void Bind(LSEntity entity)
        {
             
        }

        public override bool Evaluate()
        {
            return false;
        }

        public override void Unbind()
        {
           
        }

        public override void Update()
        {
            
        }

        public override void ResetData()
        {
            
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AttributeTriCondition)
            {
                AttributeTriCondition typedThing = other as AttributeTriCondition;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
