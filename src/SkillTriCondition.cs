/*
 * Passive trigger that fires its group whenever the owner reports using one of the listed skill
 * ids; it keeps no counters, so ResetData has nothing to clear.
 */
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    public class SkillTriCondition:IPCondition
    {

        #region Field
        private string _triParam;
        private List<int> _skills = new List<int>();
        #endregion

        #region Initialization

        public SkillTriCondition(PassiveTriggerConditionGroup parent,LSEntity entity, string param):base(entity.EntityWorld)
        {
            _pConditionGroup = parent;
            _owner = entity;
            _triParam = param;

            // The parameter is a ';'-separated id list; for example, "1001;1002" gives [1001,
            // 1002]. An empty part such as a trailing ';' makes int.Parse throw, and a null param
            // throws at Split.
            string[] nParams = param.Split(';');
            for (int i = 0; i < nParams.Length; i++)
            {
                _skills.Add(int.Parse(nParams[i]));
            }
        }
        #endregion

        #region Function

        void OnEntityUseSkill(int skillId) 
        {
            if (_skills == null) return;

            // Each matching message fires the group at once; duplicate ids in the list have no
            // extra effect.
            if (_skills.Contains(skillId))
            {
                _pConditionGroup.DoImmeditely();
            }
        }

        public override void Bind(LSEntity entity)
        {
            // Subscribes OnEntityUseSkill to message 155, with the skill id as payload.
            RegisterMsg<int>(155, OnEntityUseSkill);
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
            if (other is SkillTriCondition)
            {
                // Copies both the raw parameter and the parsed id list, so the list need not be
                // parsed again.
                SkillTriCondition typedThing = other as SkillTriCondition;
                {
                    this._triParam = typedThing._triParam;
                }
                {
                    if (typedThing._skills == null)
                    {
                        this._skills = null;
                    }
                    else
                    {
                        if (this._skills == null) this._skills = new List<int>();
                        GameData.GameDataExtension.Overwrite(this._skills, typedThing._skills);
                    }
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
