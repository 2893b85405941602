using Tableload;
using GameData;

using System;
using System.Collections.Generic;

namespace BattleLogic
{
    public class LSPassiveSkillComp : LSComponent
    {
        int[] _passiveIDs = null;
        List<PassiveSkill> _pSkills = new List<PassiveSkill>();

        public override void InitOnGetFromPool(object param)
        {

        }

        public override void ResetOnRecycleByPool()
        {

        }

        private void InitPassiveSkill(int[] ids,LSGame game)
        {
            _passiveIDs = ids;

            // 玩家使用的被动都是同一个
            if (ids.Length > 0)
            {
                List<StrucCTblPassiveSkill> table =  tablemgr.Instance.g_oTblPassiveSkill.Get(ids[0]);
                if (table == null) return;
                for (int i = 0; i < table.Count; i++)
                {
                    PassiveSkill ps = new PassiveSkill(Parent.EntityWorld, Parent, table[i]);
                    PlugInMsgPipe(ps);
                    _pSkills.Add(ps);
                }
            }
        }

        #region MasterMsgComponent

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            if (obj is int[])
            {
                var poolObj = obj as int[];

                InitPassiveSkill(poolObj, game);
            }
            RegisterMsg((int)LS_FunctionMsg.LS_PASSIVE_SKILLRESTORATION, ResetData);
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void Update()
        {
            base.Update();
            if (_pSkills == null) return;
            foreach (PassiveSkill skill in _pSkills)
                skill.Update();
        }


        public void ResetData()
        {
            if (_pSkills == null) return;
            foreach (PassiveSkill skill in _pSkills)
                skill.ResetData();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            if (_pSkills == null) return;

            foreach (PassiveSkill skill in _pSkills)
                skill.Bind();
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

            if (_pSkills == null) return;

            foreach (PassiveSkill skill in _pSkills)
                skill.Unbind();
        }
        
        public void ProcessHitMessage(int msgId,LSHitContext context)
        {
            for (int i = 0; i < _pSkills.Count; ++i)
            {
                _pSkills[i]._pConditionGroup?.ProcessMsg(msgId, context);
            }
        }

        public void ProcessBeHitMessage(int msgId,LSEntity entity)
        {
            for (int i = 0; i < _pSkills.Count; ++i)
            {
                _pSkills[i]._pConditionGroup?.ProcessMsg(msgId, entity);
            }
        }
        #endregion

        #region Snapshot
        public override void Overwrite(LSComponent other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is LSPassiveSkillComp)
            {
                LSPassiveSkillComp otherT = other as LSPassiveSkillComp;
                if (otherT._passiveIDs == null)
                {
                    this._passiveIDs = null;
                }
                else
                {
                    if (this._passiveIDs == null
                        || this._passiveIDs.Length != otherT._passiveIDs.Length)
                        this._passiveIDs = new System.Int32[otherT._passiveIDs.Length];
                    this._passiveIDs.Overwrite(otherT._passiveIDs);
                }
                if (otherT._pSkills == null)
                {
                    this._pSkills = null;
                }
                else
                {
                    if (this._pSkills == null)
                        this._pSkills = new System.Collections.Generic.List<BattleLogic.PassiveSkill>();
                    this._pSkills.Overwrite(otherT._pSkills);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
