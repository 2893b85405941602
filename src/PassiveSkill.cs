/*
 * One passive skill on an entity, built from a StrucCTblPassiveSkill row, owning a trigger
 * condition group and an effect group made from the row's strings. Conditions call back through
 * the group into DoImmeditely, which applies the effects and starts a cooldown counted in frames.
 * Update ticks conditions, effects and the cooldown. Bind must run to register the conditions and
 * the reset handler. Overwrite copies all of this state, including both groups.
 */
using GameFramework;
using Tableload;

namespace BattleLogic
{
    public class PassiveSkill:LSBase_Entity
    {

        #region Field
        LSEntity _owner;
        int _passiveID;
        StrucCTblPassiveSkill _passiveInfo;
		public PassiveTriggerConditionGroup _pConditionGroup;
        PassiveEffectGroup _pEffectGroup;

        int _passiveCountDown = 0;
        int _passiveCount = 0;
        #endregion

        #region Initialization
        public PassiveSkill() { }
        public PassiveSkill(LSEntityWorld entityWorld, LSEntity owner, StrucCTblPassiveSkill passive) :base(entityWorld)
        {
            _owner = owner;
            _passiveInfo = passive;
            // The table value times LS_FRAME_RATE gives the cooldown in frames; for example, 2
            // gives 2 * LS_FRAME_RATE.
            _passiveCountDown = _passiveInfo.m_nPassiveCountDown * LSDefine.LS_FRAME_RATE;
            InitTriInstance();
            InitEffectInstance();
            // Runs after both groups are created, so PlugInMsgPipe receives them.
            PlugInMsgPipe();
        }
        #endregion

        #region Function
        void InitTriInstance()
        {
            if (_passiveInfo == null) return;
			_pConditionGroup = new PassiveTriggerConditionGroup(this, _owner, _passiveInfo.m_strPassiveTrigger, _passiveInfo.m_strTriggerParam);
        }
        void InitEffectInstance()
        {
            if (_passiveInfo == null) return;
			_pEffectGroup = new PassiveEffectGroup(this, _owner, _passiveInfo.m_strPassiveEffect, _passiveInfo.m_strPassiveEffectParam, game);
        }
        public void PlugInMsgPipe()
        {
            PlugInMsgPipe(_pConditionGroup);
            PlugInMsgPipe(_pEffectGroup);
        }

        public void Bind()
        {
			if (_pConditionGroup != null) _pConditionGroup.Bind();
            // Message 258 resets every condition's accumulated state through ResetData.
            RegisterMsg(258, ResetData);
        }

        public void ResetData()
        {
            if (_pConditionGroup != null) _pConditionGroup.ResetData();
        }
        public void Unbind()
        {
			if (_pConditionGroup != null) _pConditionGroup.Unbind();
        }
        public void Update()
        {
			if (_pConditionGroup == null) return;
			_pConditionGroup.Update();
			// The group's Evaluate returns false, so triggering comes from conditions calling
			// DoImmeditely through the group, not from here.
			if (_pConditionGroup.Evaluate()) DoImmeditely();

			if (_pEffectGroup != null) _pEffectGroup.Update();
			// The counter drops by one each Update while a cooldown is configured. It is not
			// clamped, so it goes negative after the cooldown, which still allows the next
			// trigger.
			if (_passiveCountDown>0)
				_passiveCount--;
        }
		public void DoImmeditely()
		{
			// Blocked while the counter is positive. With 60 cooldown frames, an apply sets the
			// counter to 60, and the next apply succeeds 60 Updates later. With a cooldown of 0,
			// the counter is set to 0 and every trigger applies.
			if (_passiveCount>0) return;
			if (_pEffectGroup != null) 
			{
				_pEffectGroup.Apply();
				_passiveCount = _passiveCountDown;
			}
		}
        public void DoEnd()
        {
            if (_pEffectGroup != null) _pEffectGroup.DoEnd();
        }
        public void OnConditionEvent()
        {
            
        }

        #region Private
        bool EvaluateAndTrigger()
        {
            return false;
        }
        #endregion
        #endregion


        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is PassiveSkill)
            {
                PassiveSkill typedThing = other as PassiveSkill;
                {
                    this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, typedThing._owner);
                }
                {
                    this._passiveID = typedThing._passiveID;
                }
                {
                    this._passiveInfo = typedThing._passiveInfo;
                }
                {
                    if (typedThing._pConditionGroup == null)
                    {
                        this._pConditionGroup = null;
                    }
                    else
                    {
                        if (this._pConditionGroup == null) this._pConditionGroup = new PassiveTriggerConditionGroup();
                        this._pConditionGroup.Overwrite(typedThing._pConditionGroup);
                    }
                }
                {
                    if (typedThing._pEffectGroup == null)
                    {
                        this._pEffectGroup = null;
                    }
                    else
                    {
                        if (this._pEffectGroup == null) this._pEffectGroup = new PassiveEffectGroup();
                        this._pEffectGroup.Overwrite(typedThing._pEffectGroup);
                    }
                }
                {
                    this._passiveCountDown = typedThing._passiveCountDown;
                }
                {
                    this._passiveCount = typedThing._passiveCount;
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
