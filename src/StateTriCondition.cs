/*
 * Passive trigger driven by hits, in one of two modes parsed from the parameter. In BeHitState, a
 * hit from an attacker fires the group, and the group is ended after a set number of seconds'
 * worth of frames. In OutHitState, any hit taken or dealt ends the group, and going the set time
 * without one fires it once. Update counts frames in _accTimes, and the hit handlers zero it.
 */
using System;

namespace BattleLogic
{
    public class StateTriCondition:IPCondition
    {
        private enum EntityStateType
        {
            BeHitState = 1,
            OutHitState = 2
        }

        private string _trigger;
        private EntityStateType _entityStateType;
        private int _countdownTimes = 0;
        private int _accTimes = 0;
        private bool _bTrigger = false;

        public StateTriCondition(PassiveTriggerConditionGroup parent, LSEntity entity, string param) : base(entity.EntityWorld)
        {
            _owner = entity;
            _pConditionGroup = parent;
            _trigger = param;

            // The parameter is "mode;seconds"; for example, "2;5" selects OutHitState with 5
            // seconds. A null or empty param leaves the mode at 0, which matches neither branch,
            // and a param without ';' throws on paramsStr[1].
            if (!string.IsNullOrEmpty(_trigger))
            {
                string[] paramsStr = _trigger.Split(';');

                _entityStateType = (EntityStateType)int.Parse(paramsStr[0]);
                _countdownTimes = int.Parse(paramsStr[1]);
            }            
        }
        private void OnBeHitEvent(LSEntity attacker)
        {
            // Hits with no attacker are ignored.
            if (attacker == null) return;

            if (_entityStateType == EntityStateType.BeHitState)
            {
                _accTimes = 0;
                _pConditionGroup.DoImmeditely();
            }
            else if (_entityStateType == EntityStateType.OutHitState)
            {
                _bTrigger = false;
                _accTimes = 0;
                _pConditionGroup.DoEnd();
            }
        }
        private void OnAttackHit(LSHitContext context)
        {
            if (context == null) return;
            if (_entityStateType == EntityStateType.OutHitState)
            {
                _bTrigger = false;
                _accTimes = 0;
                _pConditionGroup.DoEnd();
            }
        }

        public override void Bind(LSEntity entity)
        {
             RegisterMsg<LSEntity>(143, OnBeHitEvent);
            RegisterMsg<LSHitContext>(144, OnAttackHit);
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
            if (_entityStateType == EntityStateType.BeHitState)
            {
                _accTimes++;
                // Once the count is reached, DoEnd is called on every Update until the next hit
                // zeroes it; for example, 3 seconds ends the group after 3 * LS_FRAME_RATE
                // Updates.
                if (_accTimes >= _countdownTimes*LSDefine.LS_FRAME_RATE)
                {
                    _pConditionGroup.DoEnd();
                }
            }
            else if (_entityStateType == EntityStateType.OutHitState)
            {
                _accTimes++;
                if (_accTimes >= _countdownTimes * LSDefine.LS_FRAME_RATE)
                {
                    // _bTrigger makes the group fire once per quiet stretch; a hit clears it so
                    // the next quiet stretch can fire again.
                    if(!_bTrigger)
                        _pConditionGroup.DoImmeditely();
                    _bTrigger = true;
                }
            }
        }

        public override void ResetData()
        {
            // Ends the group's effects before clearing the counters, so a reset also stops
            // anything this condition started.
            _pConditionGroup.DoEnd();
            _accTimes = 0;
            _bTrigger = false;
        }


        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is StateTriCondition)
            {
                StateTriCondition typedThing = other as StateTriCondition;
                {
                    this._trigger = typedThing._trigger;
                }
                {
                    this._entityStateType = typedThing._entityStateType;
                }
                {
                    this._countdownTimes = typedThing._countdownTimes;
                }
                {
                    this._accTimes = typedThing._accTimes;
                }
                {
                    this._bTrigger = typedThing._bTrigger;
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
