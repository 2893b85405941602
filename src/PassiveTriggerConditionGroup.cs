/*
 * Links a passive skill to its trigger conditions. The constructor asks
 * PassiveSkillConditionFactory for one condition and keeps it in _triggers. Bind, Unbind,
 * ResetData and Update then pass the call to every condition. Conditions report back through
 * DoImmeditely and DoEnd, which forward to the owning PassiveSkill.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    public class PassiveTriggerConditionGroup:LSBase_Entity
    {
        #region Field
        [IgnoreSnapshot]
        private PassiveSkill _pSkill;

		LSEntity _owner;

        List<IPCondition> _triggers = new List<IPCondition>();

        #endregion
        #region Initialization
        public PassiveTriggerConditionGroup()
        {

        }
        public PassiveTriggerConditionGroup(PassiveSkill pSkill, LSEntity entity, string conditionType, string condition)
            :base(entity.EntityWorld)
        {
            _pSkill = pSkill;

            _owner = entity;
            // The factory returns null for unknown types. That null is neither added nor piped, so
            // the loops below never meet it.
            IPCondition pdition = PassiveSkillConditionFactory.CreateTriggerCondition(this, conditionType, condition, entity);
            if (pdition != null)
            {
                _triggers.Add(pdition);
                PlugInMsgPipe(pdition);
            }
        }
        #endregion
        #region Function
        public bool InitTrigger()
        {
            return true;
             
        }

        public void ResetData()
        {
            // _triggers can be null after Overwrite copies a null list, hence the guard in each of
            // these loops.
            if (_triggers == null) return;
            foreach (var i in _triggers)
                i.ResetData();
        }

        public void Bind()
        {
            if (_triggers == null) return;
            foreach (var i in _triggers)
                i.Bind(_owner);
        }
        public void Unbind()
        {
            if (_triggers == null) return;
            foreach (var i in _triggers)
                i.Unbind();
        }
        public void Update()
        {
            if (_triggers == null) return;
            foreach (var i in _triggers)
                i.Update();
        }

        public bool Evaluate()
        {
            // Always false; triggering goes through DoImmeditely instead.
            return false;
        }

        public void DoImmeditely()
        { 
            // _pSkill is set only by the four-argument constructor and is not copied by Overwrite;
            // when it is null the call is dropped.
            if(_pSkill==null)return;
            _pSkill.DoImmeditely();
        }
        public void DoEnd() 
        {
            if (_pSkill == null) return;
            _pSkill.DoEnd();
        }

        #endregion
        #region Override

        /// <summary>
        /// Overwrite calls this after copying _triggers. It points each condition's _owner and
        /// _pConditionGroup, which Overwrite skips, back at this group and its owner.
        /// </summary>
        public override void Overwrite_Custom(LSBase_Entity other)
        {
            base.Overwrite_Custom(other);
            foreach (var i in _triggers)
            {
                i._owner = _owner;
                i._pConditionGroup = this;
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is PassiveTriggerConditionGroup)
            {
                PassiveTriggerConditionGroup typedThing = other as PassiveTriggerConditionGroup;
                {
                    this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, typedThing._owner);
                }
                {
                    if (typedThing._triggers == null)
                    {
                        this._triggers = null;
                    }
                    else
                    {
                        if (this._triggers == null) this._triggers = new List<IPCondition>();
                        // List contents are overwritten entry by entry, after which
                        // Overwrite_Custom relinks them.
                        BattleLogicExtension.Overwrite(this._triggers, typedThing._triggers);
                    }
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
