using GameData;
using System;
using System.Collections.Generic;
using Tableload;
using AbstractVisual;

namespace BattleLogic
{
    public class IPEffect : LSBase_Entity
    {
        private event Action OnEffectEnded;

        public IPEffect() { }
        public IPEffect(LSEntityWorld entityWorld) : base(entityWorld) { }

        public virtual bool Apply() { return false; }
        public virtual void Update() { }
        public virtual void End() { }

        #region Snapshot
        public override void Overwrite(LSBase_Entity other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is IPEffect)
            {
                IPEffect otherT = other as IPEffect;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }

    public class SkillEffect : IPEffect
    {
        LSEntity _owner;
        string _effectParam;

        int _skillSort;
        int _replaceSkillid;

        int _originalSkillid;

        public event Action OnEffectEnded;

        private void OnEntityUseSkill(int skillId)
        {
            if (skillId != _replaceSkillid) return;

            End();

            _owner.ProcessMsg((int)LS_FunctionMsg.LS_PASSIVE_SKILLRESTORATION, MsgDispatchDir.MsgDispatchDir_TopToBottom);
        }

        public SkillEffect(LSEntity entity,string effect) : base(entity.EntityWorld)
        {
            _owner = entity;
            _effectParam = effect;
            if (!string.IsNullOrEmpty(_effectParam))
            {
                string[] param = _effectParam.Split(';');
                _skillSort = int.Parse(param[0]);
                _replaceSkillid = int.Parse(param[1]);

                LSBaseSkill orignalSkill =  _owner.LsSkill.GetSkillBySort(_skillSort, _skillSort == 0);
                if (orignalSkill == null) return;

                _originalSkillid = orignalSkill.GetSkillID();
            }

            RegisterMsg<int>((int)MasterMsgDefine.C_ENTITY_SKILLEXE_SUCCEED_STATE, OnEntityUseSkill);
        }

        public override bool Apply()
        {
            if (_owner == null) return false;

            _owner.LsSkill.ComponentData.SetHotKeySkill(_skillSort, _replaceSkillid);
            Broadcast(DgMsgID.LS_PASSIVESKILL_SET_HOTKEY, _owner.PlayerGUID, _skillSort, _replaceSkillid);

            return false;
        }

        public override void Update()
        {
            
        }

        public override void End()
        {
            _owner.LsSkill.ComponentData.SetHotKeySkill(_skillSort, _originalSkillid);
            Broadcast(DgMsgID.LS_PASSIVESKILL_SET_HOTKEY, _owner.PlayerGUID, _skillSort, _originalSkillid);
        }

        #region Snapshot
        public override void Overwrite(LSBase_Entity other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is SkillEffect)
            {
                SkillEffect otherT = other as SkillEffect;
                this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, otherT._owner);
                this._effectParam = otherT._effectParam;
                this._skillSort = otherT._skillSort;
                this._replaceSkillid = otherT._replaceSkillid;
                this._originalSkillid = otherT._originalSkillid;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }

    public class PassiveBuffEffect : IPEffect
    {
        LSEntity _owner;
        string _effectParam;
        int _buffid;
        int _triggerPer;
        int _frequency;
        int _accFrames = 0;

        public event Action OnEffectEnded;

        public PassiveBuffEffect(LSEntity entity, string effect) : base(entity.EntityWorld)
        {
            _owner = entity;
            _effectParam = effect;
            _frequency = 0;
            if (!string.IsNullOrEmpty(_effectParam))
            {
                string[] param = _effectParam.Split(';');
                _buffid = int.Parse(param[0]);
            }
        }

        public void AddBuff(int buffid)
        {
            SBuffAddContext context = SBuffAddContext.New();
            context.nBuffID = buffid;
            context.nStartFrame = _owner.EntityWorld.GetFrameIndex();
            context.eTypeUse = eUseType.BuffUse_Passive;
            context.addPath = new List<eSrcPath>() { eSrcPath.eParsiveSkill };
            context.triggerNetID = _owner.BuddyID;
            context.nBufferDamage = 0;
            context.nOrgAllDamage = 0;
            context.defaultOverlayCount = 0;
            _owner.BuffSystem.AddBuff(context);
        }

        public override bool Apply()
        {
            if (string.IsNullOrEmpty(_effectParam))
                return false;

            _frequency = 0;
            _accFrames = 0;

            string[] param = _effectParam.Split(';');

            if (param.Length > 1)
            {
                _buffid = int.Parse(param[0]);
                _triggerPer = int.Parse(param[1]);
                int randomPer = _owner.EntityWorld.GameRandom.Range(0, 100);
                if (randomPer <= _triggerPer)
                {
                    AddBuff(_buffid);
                }
            }

            if (param.Length > 2)
                _frequency = int.Parse(param[2]);

            return false;
        }

        public override void Update()
        {
            if (_frequency == 0) return;

            _accFrames++;
            if (_accFrames >= (_frequency * LSDefine.LS_FRAME_RATE))
            {
                _accFrames = 0;
                AddBuff(_buffid);
            }
        }

        public override void End()
        {
            if (_owner == null) return;
            
            if (_owner.BuffsCompData != null)
            {
                _frequency = 0;
                _owner.BuffsCompData.OnRemoveBuffByBuffID(_buffid);
            }
        }

        #region Snapshot
        public override void Overwrite(LSBase_Entity other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is PassiveBuffEffect)
            {
                PassiveBuffEffect otherT = other as PassiveBuffEffect;
                this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, otherT._owner);
                this._effectParam = otherT._effectParam;
                this._buffid = otherT._buffid;
                this._triggerPer = otherT._triggerPer;
                this._frequency = otherT._frequency;
                this._accFrames = otherT._accFrames;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }

    public class AttributeEffect : IPEffect
    {
        LSEntity _owner;
        string _effectParam;

        bool _isOnce = false;

        enum AttributeType
        {
            SkillCD = 1,
            EnergyType = 2,
        }

        public event Action OnEffectEnded;

        public AttributeEffect(LSEntity entity,string effect) : base(entity.EntityWorld)
        {
            _owner = entity;
            _effectParam = effect;
        }

        public override bool Apply()
        {
            if (string.IsNullOrEmpty(_effectParam)) return false;

            string[] param = _effectParam.Split(';');

            if (param.Length > 0)
            {
                AttributeType type = (AttributeType)int.Parse(param[0]);

                if (type == AttributeType.SkillCD)
                {
                    int skillType = int.Parse(param[1]);
                    int cd = int.Parse(param[2]);
                    if (_owner != null)
                    {
                        LSActiveSkill skill = _owner.LsSkill.GetActiveSkill(skillType) as LSActiveSkill;
                        if (skill != null)
                        {
                            skill.DecreaseCD(cd);
                        }
                    }
                }
                else if (type == AttributeType.EnergyType)
                {
                    int _energyMultiple = int.Parse(param[1]);
                    int _energyRatio = int.Parse(param[2]);
                    if (_owner != null)
                    {

                        //增幅能量上限
                        _owner.Attribute.damageData.sAttackPower.nAddHitEnergyMax *= _energyRatio;

                        //添加差额
                        _owner.Attribute.damageData.HitAddEngergyTotal += _owner.Attribute.damageData.sAttackPower.nAddHitEnergy * (_energyMultiple - 1);
                        if (_owner.Attribute.damageData.CheckHitAddEnergy())
                        {
                            _owner.CollectEnergyComp.OnEnergyChange(_owner.Attribute.damageData.sAttackPower.nAddHitEnergy * (_energyMultiple - 1));
                            var pos = LSDataHelper.LSVector2U3DVector(_owner.Transform.Pos);
                            EffectManager.Instance().ActiveEffect("EFF_buff_lingqihuifu_01", _owner, ref pos);
                        }
                    }
                }
                return true;

            }

            return false;
        }

        public override void Update()
        {

        }

        public override void End()
        {

        }

        #region Snapshot
        public override void Overwrite(LSBase_Entity other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is AttributeEffect)
            {
                AttributeEffect otherT = other as AttributeEffect;
                this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, otherT._owner);
                this._effectParam = otherT._effectParam;
                this._isOnce = otherT._isOnce;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }

    public class MissileEffect : IPEffect
    {
        LSEntity _owner;
        public string _effectParam;

        public event Action OnEffectEnded;

        public MissileEffect(LSEntity entity, string effect) : base(entity.EntityWorld)
        {
            _owner = entity;
            _effectParam = effect;
        }

        public override bool Apply()
        {
            if (string.IsNullOrEmpty(_effectParam)) return false;

            string[] param = _effectParam.Split('|');

            if (param.Length >= 1)
            {
                if (String.IsNullOrEmpty(param[0])) return false;

                string[] misselParam = param[0].Split(';');
                int missileID= int.Parse(misselParam[0]);
                int trigger1Chance = int.Parse(misselParam[1]);
                int trigger1Interval = int.Parse(misselParam[2]);

                int randomPer = _owner.EntityWorld.GameRandom.Range(0, 100);
                if (randomPer <= trigger1Chance)
                {
                    if (_owner != null)
                        _owner.MissileLauncher.LaunchMissile(missileID);
                    return true;
                }
            }

            return false;
        }

        public override void Update()
        {

        }

        public override void End()
        {

        }

        #region Snapshot
        public override void Overwrite(LSBase_Entity other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is MissileEffect)
            {
                MissileEffect otherT = other as MissileEffect;
                this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, otherT._owner);
                this._effectParam = otherT._effectParam;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }

    public class PassiveEffectGroup : LSBase_Entity
    {
        LSEntity _owner;
        [IgnoreSnapshot]
        PassiveSkill _pSkill;

        List<IPEffect> _effects = new List<IPEffect>();

        public PassiveEffectGroup()
        {

        }

        public PassiveEffectGroup(PassiveSkill pSkill,LSEntity entity,string effectType, string effect, LSGame game)
        {
            _pSkill = pSkill;
            _owner = entity;

            IPEffect effectImpl = PassiveSkillEffectFactory.CreatePassiveSkillEffect(effectType, effect, entity);
            _effects.Add(effectImpl);

            PlugInMsgPipe(effectImpl);
        }

        public void Update()
        {
            if (_effects == null) return;
            foreach (IPEffect effect in _effects)
            {
                effect.Update();
            }
        }
        public void Apply()
        {
            if (_effects == null) return;
            foreach (IPEffect effect in _effects)
            {
                effect.Apply();
            }
        }
        public void DoEnd()
        {
            if (_effects == null) return;
            foreach (IPEffect effect in _effects)
            {
                effect.End();
            }
        }

        #region Snapshot
        public override void Overwrite(LSBase_Entity other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif
            if (other is PassiveEffectGroup)
            {
                PassiveEffectGroup otherT = other as PassiveEffectGroup;
                this._owner = SnapshotHelper.Overwrite_LSEntity(this._owner, otherT._owner);
                if (otherT._effects == null)
                {
                    this._effects = null;
                }
                else
                {
                    if (this._effects == null)
                        this._effects = new System.Collections.Generic.List<BattleLogic.IPEffect>();
                    this._effects.Overwrite(otherT._effects);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
