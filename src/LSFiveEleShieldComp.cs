using Tableload;
using UnityEngine;
using GameData;
using AbstractVisual;

namespace BattleLogic
{
    //五行护盾
    public class LSFiveEleShieldComp : LSComponent
    {
        public enum FiveEleSteadShieldState
        {
            None,
            ShieldSteady,       //护盾状态
            ShieldBroken,      //碎盾
		}

        FiveEleSteadShieldState m_eCurShieldState = FiveEleSteadShieldState.None;
        int m_nWeakTime = 10000;
        int m_nCurWeakTime = 0;

        int m_nMaxShieldValue = 0;   //护盾最大值
        int m_nCurShieldValue = 0;   //护盾当前值
        int m_nDecreaseDamage = 0;   //减少伤害 固定值

        int m_nRecoverRatio = 10;   //回复速度

        int m_nExitCombatTimer = 300;   //脱离战斗计时 frame 300为5秒
        int m_nCurrentFrame = 0;    //当前计时帧数

        EntityTplData m_tplData = null;



        GameData.LSEffect effPlayerBroken = null;
        EffectPlayParam effectPlayerBroken = null;
        GameData.LSEffect effPlayerGenerate = null;
        EffectPlayParam effectPlayerGenerate = null;
        GameData.LSEffect effPlayer = null;
        public int GetCurrentShieldValue()
        {
            return m_nCurShieldValue;
        }

        public int GetShieldMax()
        {
            return m_nMaxShieldValue;
        }

        public int GetShiledEleType()
        {
            if (m_tplData == null)
                return 0;

            return m_tplData.nFiveElements;
        }

        public void ResetExitCombatTimer()
        {
            m_nExitCombatTimer = DataLayer.Instance.gameConfigData.GetExitCombatTimer() * LSDefine.LS_FRAME_RATE / 1000;
            m_nCurrentFrame = 0;
            m_nRecoverRatio = DataLayer.Instance.gameConfigData.GetRecoverRation();
        }

        void ResetConfigData()
        {
            if (Parent == null)
                return;

            m_tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            if (m_tplData == null || m_tplData.m_FiveEleShieldData == null)
                return;

            int nFiveEleRecoverTime = DataLayer.Instance.gameConfigData.GetFiveEleRecoverTimer() == 0 ? 10000 : DataLayer.Instance.gameConfigData.GetFiveEleRecoverTimer();
            m_nWeakTime = nFiveEleRecoverTime * LSDefine.LS_FRAME_RATE / 1000;
            m_nMaxShieldValue = m_tplData.m_FiveEleShieldData.nFiveElements;
            m_nDecreaseDamage = m_tplData.m_FiveEleShieldData.nFiveEleShieldValue;
            m_nCurWeakTime = 0;
            m_eCurShieldState = FiveEleSteadShieldState.None;

        }

        void ReleaseEffect()
        {
            effectPlayerBroken = null;
            if (effPlayerBroken != null)
            {
                effPlayerBroken.SetAutoStop(true);
                EffectManager.Instance().RemoveEffect(effPlayerBroken);
                effPlayerBroken = null;
            }
            if (effPlayer != null)
            {
                effPlayer.SetAutoStop(true);
                EffectManager.Instance().RemoveEffect(effPlayer);
                effPlayer = null;
            }
            effectPlayerGenerate = null;
            if (effPlayerGenerate != null)
            {
                effPlayerGenerate.SetAutoStop(true);
                EffectManager.Instance().RemoveEffect(effPlayerGenerate);
                effPlayerGenerate = null;
            }
            if (effPlayer != null)
            {
                effPlayer.SetAutoStop(true);
                EffectManager.Instance().RemoveEffect(effPlayer);
                effPlayer = null;
            }
        }

        void StopShieldVisual()
        {
            Parent.Visual.SetRendererSteadyShieldColor(false);

            AbstractVisual.LSEffectVisual eff = Parent.EffectVisual;
            if (eff != null)
            {
                if (null == effectPlayerBroken)
                {
                    effectPlayerBroken = new EffectPlayParam();
                }

                effectPlayerBroken.bFollow = true;
                effectPlayerBroken.strEffectID = "EFF_beiji_hudun_podun";
                effectPlayerBroken.strFollowObj = "Bip001 Spine1";

                effPlayerBroken = eff.PlayEffect(effectPlayerBroken);
                if (effPlayerBroken != null)
                {
                    effPlayerBroken.SetAutoStop(true);
                }
            }

            Parent.Audio.PlayAudioByID("Play_BaTi_SuiDiao", true);
        }

        void StartShieldVisual()
        {
            Parent.Visual.SetRendererSteadyShieldColor(true);
            AbstractVisual.LSEffectVisual eff = Parent.EffectVisual;
            if (eff != null)
            {
                if (null == effectPlayerGenerate)
                {
                    effectPlayerGenerate = new EffectPlayParam();
                }

                effectPlayerGenerate.bFollow = true;
                effectPlayerGenerate.strEffectID = "EFF_beiji_hudun_baoqi";
                effectPlayerGenerate.strFollowObj = "Bip001 Spine1";

                effPlayerGenerate = eff.PlayEffect(effectPlayerGenerate);
                if (effPlayerGenerate != null)
                {
                    effPlayerGenerate.SetAutoStop(true);
                }
            }

            Parent.Audio.PlayAudioByID("Play_BaTi_Start", true);
        }

        void OnBeginShield()
        {
            if (m_nMaxShieldValue <= 0)
                return;

            m_nCurWeakTime = 0;
            m_nCurShieldValue = m_nMaxShieldValue;
            Broadcast(DgMsgID.LS_TO_V_FIVE_SHIELD_HP_CHANGE, Parent.BuddyID, m_nCurShieldValue, m_nMaxShieldValue);
            m_eCurShieldState = FiveEleSteadShieldState.ShieldSteady;

            Parent.Attribute.SetAttr(GameData.AttrID.FIVE_ELE_SHIELD, m_nDecreaseDamage);

            StartShieldVisual();
        }

        void OnEndShield()
        {
            m_nCurWeakTime = 0;
            m_eCurShieldState = FiveEleSteadShieldState.ShieldBroken;
            Parent.Attribute.SetAttr(GameData.AttrID.FIVE_ELE_SHIELD, 0);

            StopShieldVisual();
        }

        public void BrokenShield(int value)
        {
            if (Parent == null)
                return;

            if (m_eCurShieldState == FiveEleSteadShieldState.ShieldSteady && value > 0)
            {
                m_nCurShieldValue -= value;
                Broadcast(DgMsgID.LS_TO_V_FIVE_SHIELD_HP_CHANGE, Parent.BuddyID, m_nCurShieldValue, m_nMaxShieldValue);

                if (m_nCurShieldValue <= 0)
                {
                    OnEndShield();
                    Parent.Behavior.StateMain.GotoSubState((int)eState.napping);
                }
            }
        }

        void RecoverShield()
        {
            if (Parent == null)
                return;

            if (m_nExitCombatTimer > 0)
                m_nExitCombatTimer--;

            if (m_eCurShieldState == FiveEleSteadShieldState.ShieldSteady)
            {
                if (m_nExitCombatTimer <= 0)
                {
                    m_nCurrentFrame++;
                    if (m_nCurrentFrame >= LSDefine.LS_FRAME_RATE)
                    {
                        if (m_nCurShieldValue < m_nMaxShieldValue)
                        {
                            int nRecoverValue = (int)(m_nRecoverRatio / 100.0f * m_nMaxShieldValue);
                            m_nCurShieldValue += nRecoverValue;
                            if (m_nCurShieldValue > m_nMaxShieldValue)
                                m_nCurShieldValue = m_nMaxShieldValue;
                            Broadcast(DgMsgID.LS_TO_V_FIVE_SHIELD_HP_CHANGE, Parent.BuddyID, m_nCurShieldValue, m_nMaxShieldValue);
                        }
                        m_nCurrentFrame = 0;
                    }
                }
            }
            else if (m_eCurShieldState == FiveEleSteadShieldState.ShieldBroken)
            {
                // recover shield timer
                m_nCurWeakTime++;
                int nVisual = (int)(m_nCurWeakTime * (float)((float)m_nMaxShieldValue / m_nWeakTime));
                Broadcast(DgMsgID.LS_TO_V_FIVE_SHIELD_HP_CHANGE, Parent.BuddyID, nVisual, m_nMaxShieldValue);

                //recover shield
                if (m_nCurWeakTime > m_nWeakTime)
                {
                    if (IsInAir())
                        OnBeginShield();
                }
            }
        }

        bool IsInAir()
        {
            if (!(Parent.Behavior.StateMain.CurSubState.StateID != (int)eState.standing &&
                Parent.Behavior.StateMain.CurSubState.StateID != (int)eState.ground) ||
                Parent.Behavior.StateMain.CurSubState.StateID == (int)eState.attackGround)
                return true;
            else
                return false;
        }

        public bool IsInFiveShield()
        {
            return m_eCurShieldState == FiveEleSteadShieldState.ShieldSteady ;
        }

        #region LSComponent

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            ResetConfigData();
        }

        public override void Destroy()
        {
            base.Destroy();
            ReleaseEffect();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            ResetExitCombatTimer();
            OnBeginShield();
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

        }


        public override void InitOnGetFromPool(object param)
        {
            ResetConfigData();
        }

        public override void ResetOnRecycleByPool()
        {

        }

        public override void Update()
        {
            base.Update();

            RecoverShield();
        }

        #endregion

        #region Snapshot
        public override void Overwrite(LSComponent other)
        {
#if UNITY_EDITOR

            if (HasOverwrite(this)) return;

#endif

            if (other is LSFiveEleShieldComp)
            {
                LSFiveEleShieldComp otherT = other as LSFiveEleShieldComp;
                this.m_eCurShieldState = otherT.m_eCurShieldState;
                this.m_nWeakTime = otherT.m_nWeakTime;
                this.m_nCurWeakTime = otherT.m_nCurWeakTime;
                this.m_nMaxShieldValue = otherT.m_nMaxShieldValue;
                this.m_nCurShieldValue = otherT.m_nCurShieldValue;
                this.m_nDecreaseDamage = otherT.m_nDecreaseDamage;
                this.m_nRecoverRatio = otherT.m_nRecoverRatio;
                this.m_nExitCombatTimer = otherT.m_nExitCombatTimer;
                this.m_nCurrentFrame = otherT.m_nCurrentFrame;
                this.m_tplData = otherT.m_tplData;
                if (otherT.effectPlayerBroken == null)
                {
                    this.effectPlayerBroken = null;
                }
                else
                {
                    if (this.effectPlayerBroken == null)
                        this.effectPlayerBroken = new EffectPlayParam();
                    this.effectPlayerBroken.Overwrite(otherT.effectPlayerBroken);
                }
                if (otherT.effectPlayerGenerate == null)
                {
                    this.effectPlayerGenerate = null;
                }
                else
                {
                    if (this.effectPlayerGenerate == null)
                        this.effectPlayerGenerate = new EffectPlayParam();
                    this.effectPlayerGenerate.Overwrite(otherT.effectPlayerGenerate);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
