/*
 * Keeps a per-entity steady shield bar that absorbs hits and, when emptied, leaves the entity weak
 * for a while. The state moves None, Steady, Weak and back to None. StartSteadyShield fills the
 * bar from template values loaded by ResetData, DoCheckBody drains it, GoToWeakState handles the
 * break, and Update counts the weak period before ClearWeekState restarts the shield. While Steady
 * and out of combat, Update regenerates a percentage of the maximum once every LS_FRAME_RATE
 * frames. Overwrite copies the state and frame counters for snapshots.
 */
using System;
using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{

    [Snapshot]
    public class LSSteadyShieldComp : LSLogicComponent
    {
        /// <summary>
        /// CurSteadyShieldState exposes these values as int, e.g. Weak as 2.
        /// </summary>
        public enum SteadyShieldState
        {
            None = 0, // 默认状态
            Steady = 1,
            Weak = 2,
            Burst = 3,
        }

        private SteadyShieldState steadyShieldState = SteadyShieldState.None;
        private LSEntity curLSEntity;
        private int curSteadyShieldTime = 0;
        private int curWeakTime = 0;
        /// <summary>
        /// Weak period in frames, converted from template milliseconds by nWeakTime * LS_FRAME_RATE
        /// / 1000; at a rate of 30, 2000 ms gives 60 frames, and integer division drops fractions,
        /// so 1010 ms gives 30.
        /// </summary>
        private int WeakTime = 0;
        /// <summary>
        /// The same ID is added by DoWeakBuff and removed by RemoveBuff.
        /// </summary>
        private readonly int buffID = 17;
        private int maxSteadyShieldValue = 0;
        private int nDamageDecreaseValue = 0;
        private int curSteadyShieldValue = 0;
        private LSEffect effPlayerBroken = null;
        private EffectPlayParam effectPlayerBroken = null;
        private LSEffect effPlayerGenerate = null;
        private EffectPlayParam effectPlayerGenerate = null;
        private LSEffect effPlayer = null;
        private EntityTplData curEntityTplData;
        /// <summary>
        /// Set on break so the weak buff is added by the next Update rather than inside
        /// GoToWeakState.
        /// </summary>
        private bool toAddWeakBuff = false;
        /// <summary>
        /// One second of frames until ResetData loads the configured slow time; nCurSlowTime counts
        /// toward it while startSlow is set.
        /// </summary>
        private int nSlowTime = LSDefine.LS_FRAME_RATE;
        private int nCurSlowTime = 0;
        private bool startSlow = false;


        private SteadyConfig steadyconfig
        {
            get { return DataLayer.Instance.gameConfigData.GetSteadyConfig(); }
        }

        private EntityTempData entityData
        {
            get { return DataLayer.Instance.entityTempData; }
        }
        private MiscData miscData
        {
            get { return DataLayer.Instance.miscData; }
        }
        /// <summary>
        /// An entity with TemplateID 0 skips ResetData, so its maximum stays 0 and
        /// StartSteadyShield never activates the shield.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            curLSEntity = Parent; ;
            if (curLSEntity.TemplateID == 0)
                return;
            ResetData();
        }
        /// <summary>
        /// Percent of the maximum restored per regeneration step, taken from config once
        /// ResetExitCombatTimer runs.
        /// </summary>
        private int m_nRecoverRatio = 10;
        /// <summary>
        /// Frames left before regeneration may start; Update counts it down by one each frame in
        /// every state.
        /// </summary>
        private int m_nExitCombatTimer = 300;
        private int m_nCurrentFrame = 0;

        /// <summary>
        /// Converts the configured milliseconds to frames, e.g. 5000 ms at a rate of 30 gives 150,
        /// and restarts the regeneration frame counter, so each call delays regeneration again.
        /// </summary>
        public void ResetExitCombatTimer()
        {
            m_nExitCombatTimer = GameData.DataLayer.Instance.gameConfigData.GetExitCombatTimer() * LSDefine.LS_FRAME_RATE / 1000;
            m_nCurrentFrame = 0;
            m_nRecoverRatio = GameData.DataLayer.Instance.gameConfigData.GetRecoverRation();
        }

        /// <summary>
        /// The timer is reset before the shield starts, so a freshly attached entity does not
        /// regenerate until the timer runs out.
        /// </summary>
        public override void AttachToWorld()
        {
            base.AttachToWorld();
            ResetExitCombatTimer();
            StartSteadyShield();
        }

        /// <summary>
        /// Without a template or shield data this returns before touching any field, so those
        /// fields keep their earlier values. Otherwise the shield is loaded empty and in None; only
        /// StartSteadyShield fills it.
        /// </summary>
        private void ResetData()
        {
            curEntityTplData = entityData.GetEntityTempByID(curLSEntity.TemplateID);
            if (curEntityTplData == null || curEntityTplData.cSteadyShieldData == null)
                return;
            WeakTime = curEntityTplData.cSteadyShieldData.nWeakTime * LSDefine.LS_FRAME_RATE / 1000;
            maxSteadyShieldValue = curEntityTplData.cSteadyShieldData.nSteadyShieldValue;
            curSteadyShieldValue = 0;
            nDamageDecreaseValue = curEntityTplData.cSteadyShieldData.nDamageDecreaseValue;
            steadyShieldState = SteadyShieldState.None;
            nSlowTime = miscData.steadyShieldBreakSlowData.slowTime * LSDefine.LS_FRAME_RATE / 1000;
        }

        public override void InitOnGetFromPool(object param)
        {
            ResetData();
        }

        public override void ResetOnRecycleByPool()
        {

        }
        /// <summary>
        /// Only starts from None and with a positive maximum, so calls while Steady or Weak are
        /// ignored. It fills the bar, applies the damage decrease attribute that OnEndSteady later
        /// sets back to 0, and tints the renderer; the effect parameter object is reused across
        /// starts.
        /// </summary>
        public void StartSteadyShield()
        {
            if (steadyShieldState != SteadyShieldState.None)
                return;
            if (maxSteadyShieldValue <= 0)
                return;
            curSteadyShieldValue = maxSteadyShieldValue;
            steadyShieldState = SteadyShieldState.Steady;
            curSteadyShieldTime = 0;
            Parent.Attribute.SetAttr(AttrID.nSteadyShield_DamageDecrease,nDamageDecreaseValue);
            Broadcast((DgMsgID)eMsgDg.UPDATE_STEADY_SHIELD, curLSEntity.BuddyID, curSteadyShieldValue,maxSteadyShieldValue);
            Parent.Visual.SetRendererSteadyShieldColor(true);
            if (curLSEntity.EffectVisual != null)
            {
                if (effectPlayerGenerate == null)
                {
                    effectPlayerGenerate = new EffectPlayParam();
                }
                effectPlayerGenerate.bFollow = true;
                effectPlayerGenerate.strEffectID = "EFF_beiji_hudun_baoqi";
                effectPlayerGenerate.strFollowObj = "Bip001 Spine1";
                effPlayerGenerate = curLSEntity.EffectVisual.PlayEffect(effectPlayerGenerate);
                if (effPlayerGenerate != null)
                {
                    effPlayerGenerate.SetAutoStop(true);
                }
            }
            Parent.Audio.PlayAudioByID("Play_BaTi_Start", true);
        }



        public bool IsInSteadyWeakState()
        {
            return steadyShieldState == SteadyShieldState.Weak;
        }

        public bool IsInSteadyShield()
        {
            return steadyShieldState == SteadyShieldState.Steady;
        }

        public int CurSteadyShieldState()
        {
            return (int)steadyShieldState;
        }

        public int CurBodyValue()
        {
            return curSteadyShieldValue;
        }

        public int MaxBodyValue()
        {
            return maxSteadyShieldValue;
        }

        /// <summary>
        /// Only drains while Steady and for positive amounts. Example: maximum 100, current 30; a
        /// hit of 20 leaves 10 and broadcasts the update, while a hit of 50 gives -20, clamped to
        /// 0, and triggers the break.
        /// </summary>
        public void DoCheckBody(int reduceValu,LSHitContext context)
        {
            if (steadyShieldState == SteadyShieldState.Steady && reduceValu > 0)
            {
                curSteadyShieldValue -= reduceValu;
                if (curSteadyShieldValue <= 0)
                {
                    curSteadyShieldValue = 0;
                    GoToWeakState();
                    // The animation slow started here is cleared by Update after nSlowTime frames,
                    // counted from startSlow, which GoToWeakState has just set.
                    Parent.Model.ModifyAnimSpeed((int)eAnimSpeedModifyReasons.BeiJi,miscData.steadyShieldBreakSlowData.slowRatio);
                    Parent.Behavior.StateMain.GotoSubState((int)eLSStateMainSubType.Hurt);
                }
                else
                {
                    Broadcast((DgMsgID)eMsgDg.UPDATE_STEADY_SHIELD, curLSEntity.BuddyID, curSteadyShieldValue,maxSteadyShieldValue);
                }

            }
        }

        /// <summary>
        /// OnEndSteady runs first so the damage decrease attribute is back at 0 and the tint is off
        /// before the state turns Weak.
        /// </summary>
        private void GoToWeakState()
        {
            OnEndSteady();
            steadyShieldState = SteadyShieldState.Weak;
            Broadcast((DgMsgID)eMsgDg.WEAK_SHIELD_BEGIN, curLSEntity.BuddyID,WeakTime);
            game.ProcessGameMsg<int>(Parent.EntityWorld, (int)eMsg.TIAOXINGDONGZUO, Parent.PID);

            // curWeakTime restarts so the weak period is counted from this break.
            curWeakTime = 0;
            if (curLSEntity.EffectVisual != null)
            {
                if (effectPlayerBroken == null)
                {
                    effectPlayerBroken = new EffectPlayParam();
                }
                effectPlayerBroken.bFollow = true;
                effectPlayerBroken.strEffectID = "EFF_beiji_hudun_podun";
                effectPlayerBroken.strFollowObj = "Bip001 Spine1";
                effPlayerBroken = curLSEntity.EffectVisual.PlayEffect(effectPlayerBroken);
                if (effPlayerBroken != null)
                {
                    effPlayerBroken.SetAutoStop(true);
                }
            }
            
            Parent.Audio.PlayAudioByID("Play_BaTi_SuiDiao", true);
            nCurSlowTime = 0;
            startSlow = true;
            toAddWeakBuff = true;

            // On each break, every ally player team's current entity gains energy and team energy
            // and has its skill cooldowns reset.
            for (int i = 0; i < Parent.EntityWorld.PlayerTeamManager.AllyPlayerTeams.Count; i++)
            {
                var allyEntity = Parent.EntityWorld.PlayerTeamManager.AllyPlayerTeams[i].CurEntity;
                allyEntity.CollectEnergyComp.OnEnergyChange(GameData.DataLayer.Instance.miscData.switchHeroAddEnergy);
                allyEntity.Attribute.ModifyTeamCurEnergy(miscData.steadyShieldBrokenAddEnergy.blueEnergy);
                allyEntity.LsSkill.ResetSkillCD();
            }

            if (Parent.EntityWorld.MatchFightRecord != null)
                Parent.EntityWorld.MatchFightRecord._shieldBreakCounts++;
        }

        /// <summary>
        /// Adds the persistent buff from the entity itself, starting at the current world frame; it
        /// stays until RemoveBuff removes it by the same ID.
        /// </summary>
        private void DoWeakBuff()
        {
            GameData.SBuffAddContext ct = GameData.SBuffAddContext.New();
            ct.nBuffID = buffID;
            ct.nStartFrame = Parent.EntityWorld.GetFrameIndex();
            ct.eTypeUse = eUseType.Persists;
            ct.addPath = new List<eSrcPath>() { eSrcPath.eSrcPath_Self };
            ct.triggerNetID = curLSEntity.BuddyID;
            ct.nBufferDamage = 0;
            ct.nOrgAllDamage = 0;
            ct.defaultOverlayCount = 0;
            curLSEntity.BuffSystem.AddBuff(ct);
        }

        /// <summary>
        /// Clears the effect parameters and stops and removes each effect player still held, then
        /// drops game and the entity reference.
        /// </summary>
        public override void Destroy()
        {
            effectPlayerBroken = null;
            if (effPlayerBroken != null)
            {
                effPlayerBroken.SetAutoStop(true);
                AbstractVisual.EffectManager.Instance().RemoveEffect((AbstractVisual.EffectPlayer)effPlayerBroken);
                effPlayerBroken = null;
            }
            if (effPlayer != null)
            {
                effPlayer.SetAutoStop(true);
                AbstractVisual.EffectManager.Instance().RemoveEffect((AbstractVisual.EffectPlayer)effPlayer);
                effPlayer = null;
            }

            effectPlayerGenerate = null;
            if (effPlayerGenerate != null)
            {
                effPlayerGenerate.SetAutoStop(true);
                AbstractVisual.EffectManager.Instance().RemoveEffect((AbstractVisual.EffectPlayer)effPlayerGenerate);
                effPlayerGenerate = null;
            }

            if (effPlayer != null)
            {
                effPlayer.SetAutoStop(true);
                AbstractVisual.EffectManager.Instance().RemoveEffect((AbstractVisual.EffectPlayer)effPlayer);
                effPlayer = null;
            }
            game = null;
            curLSEntity = null;
        }

        public override void Update()
        {
            // Counts down in every state, so time spent Weak also counts toward leaving combat.
            if(m_nExitCombatTimer > 0)
                m_nExitCombatTimer--;

            if(startSlow)
            {
                // With nSlowTime N, nCurSlowTime climbs from 0 to N over N Updates and the slow is
                // cleared on Update N+1, e.g. N = 30 clears on the 31st.
                if(nCurSlowTime >= nSlowTime)
                {
                    startSlow = false;
                    Parent.Model.ClearAnimSpeed((int)eAnimSpeedModifyReasons.BeiJi);
                }
                else
                {
                    ++nCurSlowTime;
                }
            }

            if (steadyShieldState == SteadyShieldState.Steady)
            {
                curSteadyShieldTime++;
                // Regeneration waits for the exit-combat timer; after that m_nCurrentFrame counts
                // to LS_FRAME_RATE, so one step happens each LS_FRAME_RATE frames and the bar is
                // broadcast even when already full.
                if (m_nExitCombatTimer > 0)
                    return;
                
                m_nCurrentFrame++;
                if(m_nCurrentFrame < LSDefine.LS_FRAME_RATE)
                    return;

                if(curSteadyShieldValue < maxSteadyShieldValue)
                {
                    // Percent of the maximum, truncated: ratio 10 with maximum 200 adds 20, and
                    // with maximum 15 adds 1 (1.5 cut down); Math.Min keeps the bar at or below
                    // the maximum.
                    int changeValue = (int)((float)(m_nRecoverRatio / 100.0f) * maxSteadyShieldValue);
                    curSteadyShieldValue = Math.Min(curSteadyShieldValue + changeValue, maxSteadyShieldValue);
                }
                Broadcast((DgMsgID)eMsgDg.UPDATE_STEADY_SHIELD, curLSEntity.BuddyID, curSteadyShieldValue,maxSteadyShieldValue);

                m_nCurrentFrame = 0;
            }
            else if (steadyShieldState == SteadyShieldState.Weak)
            {
                // The buff is added once, on the first Weak Update after the break.
                if (toAddWeakBuff)
                {
                    DoWeakBuff();
                    toAddWeakBuff = false;
                }
                curWeakTime++;
                // Strict comparison: with WeakTime 60 the period ends on the 61st Weak Update. If
                // the entity is not then in SteadyWeak, Hurt or Death, the state stays Weak and
                // this branch repeats each frame, removing the buff again, until one of those
                // substates is reached.
                if (curWeakTime > WeakTime)
                {
                    RemoveBuff();
                    if (Parent.Behavior.StateMain.CurSubState.StateID == (int)eLSStateMainSubType.SteadyWeak
                        || Parent.Behavior.StateMain.CurSubState.StateID == (int)eLSStateMainSubType.Hurt
                        ||  Parent.Behavior.StateMain.CurSubState.StateID == (int)eLSStateMainSubType.Death)
                        ClearWeekState();
                }
            }
        }

        private void OnEndSteady()
        {
            Parent.Attribute.SetAttr(AttrID.nSteadyShield_DamageDecrease, 0);
            Parent.Visual.SetRendererSteadyShieldColor(false);
            Broadcast((DgMsgID)eMsgDg.WEAK_SHIELD_END, curLSEntity.BuddyID);
        }

        /// <summary>
        /// Resets to None first because StartSteadyShield only starts from None; with no positive
        /// maximum the state stays None.
        /// </summary>
        public void ClearWeekState()
        {
            steadyShieldState = SteadyShieldState.None;
            curWeakTime = 0;
            StartSteadyShield();
        }

        /// <summary>
        /// Removes the buff that DoWeakBuff added, by its ID, and hides the HUD buff view.
        /// </summary>
        private void RemoveBuff()
        {
            curLSEntity.BuffsCompData.OnRemoveBuffByBuffID(buffID);
            curLSEntity.HudComp.HideBuffView("");
        }

        public void OnPvmEnd()
        {

        }

        /// <summary>
        /// Copies state and counters from the source so a snapshot resumes mid-shield. The entity
        /// reference is mapped through SnapshotHelper and template data is shared by reference;
        /// only the effect parameters are copied, not the live effect players.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return;
            
            if (other is LSSteadyShieldComp)
            {
                var src = other as LSSteadyShieldComp;
                steadyShieldState = src.steadyShieldState;
                curLSEntity = SnapshotHelper.Overwrite_LSEntity(curLSEntity, src.curLSEntity);
                curSteadyShieldTime = src.curSteadyShieldTime;
                WeakTime = src.WeakTime;
                curWeakTime = src.curWeakTime;
                nDamageDecreaseValue = src.nDamageDecreaseValue;
                maxSteadyShieldValue = src.maxSteadyShieldValue;
                curSteadyShieldValue = src.curSteadyShieldValue;
                if (src.effectPlayerBroken == null)
                {
                    effectPlayerBroken = null;
                }
                else
                {
                    if (effectPlayerBroken == null)
                        effectPlayerBroken = new EffectPlayParam();
                    effectPlayerBroken.Overwrite(src.effectPlayerBroken);
                }
                if (src.effectPlayerGenerate == null)
                {
                    effectPlayerGenerate = null;
                }
                else
                {
                    if (effectPlayerGenerate == null)
                        effectPlayerGenerate = new EffectPlayParam();
                    effectPlayerGenerate.Overwrite(src.effectPlayerGenerate);
                }
                curEntityTplData = src.curEntityTplData;
                toAddWeakBuff = src.toAddWeakBuff;
                nSlowTime = src.nSlowTime;
                nCurSlowTime = src.nCurSlowTime;
                startSlow = src.startSlow;
                m_nRecoverRatio = src.m_nRecoverRatio;
                m_nExitCombatTimer = src.m_nExitCombatTimer;
                m_nCurrentFrame = src.m_nCurrentFrame;
            }

            // These run even when other is not an LSSteadyShieldComp.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
