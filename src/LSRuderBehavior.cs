/*
 * Drives a pit entity that keeps a progress value in m_nNowHp. Each counted hit raises it by a
 * percentage of max HP, and after a pause without hits it decays by another percentage; both rates
 * come from the entity's PitTplData. Progress is written into CUR_BASEHP and broadcast for
 * display. When it first reaches max HP, the component ends the battle, makes the player's entity
 * invulnerable and announces a win. Hits also turn the visual in steps, and a game-over event
 * freezes further progress changes.
 */
using UnityEngine;
using GameData;
using static GameData.XplCommon;
using AbstractVisual;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 碰撞的表现
    /// </summary>
	[Snapshot]
	public class LSRuderBehavior : LSBehavior 
	{     
        /// <summary>
        /// Handle of the HUD effect created in CheckShowRunderUI; it is removed on recycle and on
        /// destroy.
        /// </summary>
        EffectPlayer m_effectPlayer;
        /// <summary>
        /// Frame of the last rotation step in BeAttack; steps are at least 31 frames apart.
        /// </summary>
        int m_nLastHurtTime = 0;
        int m_nRuderValue = 0;
        /// <summary>
        /// Frame of the last progress change; Update waits more than 30 frames after it before
        /// decaying.
        /// </summary>
        int m_nLastRealHurtTime = 0;
        /// <summary>
        /// Tracked progress, copied into CUR_BASEHP; the win check compares it with MAXHP.
        /// </summary>
        long m_nNowHp = 0;
        int m_nNotHitReover = 0;
        int m_nHitAdd = 0;
        PitTplData m_tplData = null;
        bool m_bEnd = false;
        //冲锋导弹Buff挂着可被破坏的导弹跟着飞而不断提升能量导致Ui已显示100%无法再降低,但是直接杀掉冲锋导弹ui也就无法变更显示
        bool stopHPChange = false;

        public LSRuderBehavior(): base()
        {
        }      

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            m_bEnd  = false;
            // 初始化主状态机
            LSState rStateMain = new LSPitMainState(game, 0, null, this);
            base.AddEntityState(LSStateType.Main, rStateMain);
            rStateMain.Init();
            PlugInMsgPipe(rStateMain);

            // InitData is also called from InitOnGetFromPool, and each call subscribes GameOver;
            // ResetOnRecycleByPool and Destroy unsubscribe it.
            InitData();
        }

        void InitData()
        {
            // Template 0 skips loading, which leaves both rates at 0 and GameOver unsubscribed.
            if (Parent.TemplateID == 0)
                return;
            m_tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as PitTplData;
            if (m_tplData != null)
            {
                m_nNotHitReover = m_tplData.nRuderNoHitRecover;
                m_nHitAdd = m_tplData.nRuderHitAdd;
            }
            if (game.GameDelegate != null)
                game.GameDelegate.OnGameOver += GameOver;
        }

		/// <summary>
		/// 初始化信息
		/// </summary>
		/// <param name="param">Parameter.</param>
		public override void InitOnGetFromPool(object param)
		{
            base.InitOnGetFromPool(param);
            // A pooled instance restarts in the Idle sub-state before its template data is loaded
            // again.
            StateMain.GotoSubState((int)LSPitStateType.Idle, null);
            InitData();
		}

		/// <summary>
		/// 重置
		/// </summary>
		public override void ResetOnRecycleByPool()
		{
			base.ResetOnRecycleByPool();
            if (m_effectPlayer != null)
                AbstractVisual.EffectManager.Instance().RemoveEffect(m_effectPlayer);
            if (game.GameDelegate != null)
                game.GameDelegate.OnGameOver -= GameOver;
            m_nLastHurtTime = 0;
            m_nRuderValue = 0;
            m_nLastRealHurtTime = 0;
            m_nNowHp = 0;
            m_nNotHitReover = 0;
            m_nHitAdd = 0;
            m_effectPlayer = null;
            m_tplData = null;
            m_bEnd = false;
            stopHPChange = false;
		}
        public override void Destroy()
        {
            base.Destroy();
            if (m_effectPlayer != null)
                AbstractVisual.EffectManager.Instance().RemoveEffect(m_effectPlayer);
            if (game.GameDelegate != null)
                game.GameDelegate.OnGameOver -= GameOver;
        }
	
	    public override void AttachToWorld()
	    {
	        base.AttachToWorld();
	        // 通知数据管理器增删通知
	        Parent.EntityWorld.EntityCollection.AddPit(Parent);
	    }

	    public override void DetachFromWorld()
	    {
	        base.DetachFromWorld();
	        Parent.EntityWorld.EntityCollection.RemovePit(Parent);
	    }


        public override void Update()
        {
            base.Update();
            if (Parent.Attribute == null)
                return;
            if (stopHPChange)
                return;
            long hp = Parent.Attribute.GetAttr(GameData.AttrID.MAXHP);
            // Decay runs only while progress is strictly between 0 and max, so a full or an empty
            // bar stays where it is.
            if (Parent.EntityWorld.GetFrameIndex() - m_nLastRealHurtTime > 30 && m_nNowHp > 0 && m_nNowHp < hp)
            {
                // Each decay step removes a percentage of max HP: max 1000 with m_nNotHitReover 5
                // drops 50, clamped at 0. Resetting m_nLastRealHurtTime makes the next step wait
                // more than another 30 frames.
                m_nNowHp -= hp * m_nNotHitReover / 100;
                if(m_nNowHp <= 0)
                    m_nNowHp = 0;
                Parent.Attribute.SetAttr(AttrID.CUR_BASEHP, m_nNowHp);
                m_nLastRealHurtTime = Parent.EntityWorld.GetFrameIndex();

                if (m_nHitAdd != 0)
                {
                    Parent.Attribute.SetAttr(AttrID.CUR_BASEHP, m_nNowHp);
                    Broadcast(DgMsgID.Ls_ShowProgress, 561, new object[]{(float)m_nNowHp / (float)hp});
                }
            }
        }

        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            base.DoDead(type, entity);
            StateMain.GotoSubState((int)LSPitStateType.Dead, type);
            game.ProcessGameMsg(this.Parent.EntityWorld, 167, Parent, entity);
        }
        protected override void DoFaceRight(LSEntity attacker, AttackPhysEffect physEffect)
        {
        }

        public void CheckShowRunderUI()
        {
            if (m_nHitAdd != 0)
                Broadcast(DgMsgID.Ls_ShowUI, "UIBoatChaseCtrl", (object)this);
            LVector3 pos = Parent.Visual.GetU3DPos();
            pos.y += m_tplData.fHudHigh;
            m_effectPlayer = EffectManager.Instance().ActiveEffect(m_tplData.strHudAssetID, Parent, ref pos, true, true);

        }

        public void DoAttackHurtRuder(long nDamage)
        {
            long hp = Parent.Attribute.GetAttr(GameData.AttrID.MAXHP);
            // Each hit adds m_nHitAdd percent of max HP: max 1000 with m_nHitAdd 10 adds 100, so
            // ten hits from empty reach the win check.
            m_nNowHp += hp * m_nHitAdd/100;
            m_nLastRealHurtTime = Parent.EntityWorld.GetFrameIndex();
            if (m_nHitAdd != 0)
            {
                Parent.Attribute.SetAttr(AttrID.CUR_BASEHP, m_nNowHp);
                Broadcast(DgMsgID.Ls_ShowProgress, 561, new object[] { (float)m_nNowHp / (float)hp });
            }
            // m_bEnd makes the end sequence run only once, even if later hits keep progress at or
            // above max.
            if (m_nNowHp >= hp && !m_bEnd)
            {
                m_bEnd = true;
                // The listener registered here is removed in OnScenarioEnd, which also closes the
                // chase UI and sends the final game message.
                AddListener(DgMsgID.Cc_ScenarioEnd, OnScenarioEnd);
                Broadcast<object, object, DgMsgID>(DgMsgID.Cc_BattleEnd, null, null, DgMsgID.Cc_BattleEnd);
                if (Parent.EntityWorld.EntitySelf != null)
                {
                    Parent.EntityWorld.EntitySelf.GodComp.ForceSetGod(true);
                }
                Broadcast(DgMsgID.Ls_ShowProgress, 401, new object[]{false});
                Broadcast(DgMsgID.Ls_GameWin);
            }
            
        }
        public void OnScenarioEnd()
        {
            RemoveListener(DgMsgID.Cc_ScenarioEnd, OnScenarioEnd);
            Broadcast(DgMsgID.Ls_CloseUI, "UIBoatChaseCtrl");
            game.ProcessGameMsg<LSEntity, LSEntity>(Parent.EntityWorld, 175, null, null);
        }

        public override void BeAttack(LSEntity attacker, LSDamageData damageData, bool bIsSameDir = false)
        {
            AttackPhysEffect physEffect = damageData.sPhysData;
			if (StateMain == null)
				return;
			if (physEffect == null)
				return;
			if (Parent == null)
				return;
			if (Parent.Visual.MainTrans == null)
				return;
            // Rotation advances only when more than 30 frames have passed since the last step;
            // hits in between still change state and shake.
            if (Parent.EntityWorld.GetFrameIndex() - m_nLastHurtTime > 30)
            {
                m_nLastHurtTime = Parent.EntityWorld.GetFrameIndex();
                // m_nRuderValue goes 90, 180, 270, 360, and each value sets its matching yaw; at
                // 360 it resets to 0, so the fifth counted hit starts again at 90.
                m_nRuderValue += 90;
                if (m_nRuderValue == 90)
                    Parent.Visual.SetLocalEulerAngles(new LVector3(0, -115));
                else if (m_nRuderValue == 180)
                    Parent.Visual.SetLocalEulerAngles(new LVector3(0, -180));
                else if (m_nRuderValue == 270)
                    Parent.Visual.SetLocalEulerAngles(new LVector3(0, -245));
                else if (m_nRuderValue == 360)
                    Parent.Visual.SetLocalEulerAngles(new LVector3(0, 0));

                if (m_nRuderValue == 360)
                    m_nRuderValue = 0;
            }

			StateMain.GotoSubState((int)LSPitStateType.BeAttack);

            DoShake(physEffect.m_oShakeTar);
		}


        private void GameOver(LSGame.GameOverResult result)
        {
            // Set once the game is over; after that, Update leaves progress and CUR_BASEHP
            // unchanged.
            stopHPChange = true;
        }

		/// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSComponent other)
		{
			if (LSBase.HasOverwrite(this))
				return;
			LSRuderBehavior otherZ = other as LSRuderBehavior;
			if (otherZ != null)
			{
	            // The effect handle is not copied, so this instance keeps its own.
	            this.m_nLastHurtTime = otherZ.m_nLastHurtTime;
	            this.m_nRuderValue = otherZ.m_nRuderValue;
                this.m_nLastRealHurtTime = otherZ.m_nLastRealHurtTime;
	            this.m_nNowHp = otherZ.m_nNowHp;
	            this.m_nNotHitReover = otherZ.m_nNotHitReover;
                this.m_nHitAdd = otherZ.m_nHitAdd;
                this.m_tplData = otherZ.m_tplData;
                this.m_bEnd = otherZ.m_bEnd;
                this.stopHPChange = otherZ.stopHPChange;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
