/*
 * Passive trigger that fires its group once the owner's count of attack hits passes a threshold
 * parsed from the parameter; the messages registered in Bind reset that count.
 */
using GameData;

namespace BattleLogic
{
    public class DamageTriCondition:IPCondition
    {
        int _damageCounts = 0;
        int _damageAccCounts = 0;
        public DamageTriCondition(PassiveTriggerConditionGroup parent,LSEntity entity, string param):base(entity.EntityWorld) 
        {
            _pConditionGroup = parent;
            _owner = entity;

            // If parsing fails, the error is logged and TryParse leaves _damageCounts at 0, so the
            // first hit already fires.
            if (!int.TryParse(param, out _damageCounts))
                LSLog.LogErrorFormat("param:{0} parse error", param);
        }

        public void OnAttackHit(LSHitContext context)
        {
            if (context == null) return;

            _damageAccCounts++;
            // The test is strictly greater: with param "3" the fourth hit fires. The count is not
            // reset here, so every later hit fires too, subject to the skill's cooldown.
            if (_damageAccCounts >_damageCounts)
               _pConditionGroup.DoImmeditely();
        }

        void OnBeHitEvent(LSEntity attacker) 
        {
            ResetData();
        }

        void OnComboEnd() 
        {
            ResetData();
        }

        public override void ResetData() 
        {
            _damageAccCounts = 0;
        }

        public override void Bind(LSEntity entity)
        {
            // The handlers for messages 143 and 259 clear the count; the handler for 144 counts
            // hits.
            RegisterMsg<LSEntity>(143, OnBeHitEvent);
            RegisterMsg<LSHitContext>(144, OnAttackHit);
            RegisterMsg(259, OnComboEnd);
        }

        public override void Unbind()
        {

        }

        public override void Update()
        {

        }

        public override bool Evaluate()
        {
            return false;
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is DamageTriCondition)
            {
                DamageTriCondition typedThing = other as DamageTriCondition;
                {
                    this._damageCounts = typedThing._damageCounts;
                }
                {
                    this._damageAccCounts = typedThing._damageAccCounts;
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
