/*
 * Runs a pit entity's reaction to being hit, using template data that gives an activeKey, an
 * auto-reset time and a comma-separated list of action names. Each entry counts a hit. With
 * activeKey 2, an idle pit plays its hit action; when that ends, the reset timer starts,
 * LSPitBehavior is asked whether the hits activated the pit, and the wait action plays. OnUpdate
 * then counts frames until the reset action plays, and that action's end returns the pit to idle
 * and reports it inactive. Any other activeKey leaves the state on its first update, to dead or
 * idle. A PitActiveComplete message puts the pit in Complete and plays its success action.
 */
using System;
using GameData;
using Vector3 = UnityEngine.Vector3;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSPitState_BeAttack : LSEntityState
    {
        public enum ePitState
        {
            Idle,
            Hitted,
            HitWait,
            Reset,
            Complete,
        }

        //记录是否有攻击者已经播放完毕hit动画
        private bool m_bEnd;
        /// <summary>
        /// Counts every entry into this state, whether or not a hit action plays; only the
        /// constructor and Overwrite set it, so it accumulates across hits.
        /// </summary>
        private int attackCount;
        private int activeKey;
        private string idleAction;
        private string hitAction;
        private string hitWaitAction;
        private string resetAction;
        private string successAction;
        private bool bAutoReset;
        private int AutoResetTime;
        private bool startTimer;
        private int timer;

        /// <summary>
        /// Only Idle lets a hit action play, and Complete stops the auto-reset timer.
        /// </summary>
        private ePitState pitState;
        public LSPitState_BeAttack()
        {

        }
        public LSPitState_BeAttack(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
            attackCount = 0;
            startTimer = false;
            pitState = ePitState.Idle;
            RegisterMsg((int)DgMsgID.PitActiveComplete, OnEventActiveComplete);
        }

        void ParseData()
        {
            PitTplData pitData = DataLayer.Instance.entityTempData.GetEntityTempByID(this.Parent.TemplateID) as GameData.PitTplData;
            if (pitData != null)
            {
                this.activeKey = pitData.nActiveKey;
                this.AutoResetTime = pitData.nAutoResetTime;
                // An auto-reset time of zero or less disables the timer.
                this.bAutoReset = AutoResetTime > 0;
                
                // Quotes are stripped first, so "idle","hit","wait","reset","done" splits into
                // five names; successAction is set only when there are exactly five.
                string[] allActions = pitData.strChangeStates.Replace("\"", "").Split(',');
                if (allActions.Length >= 1){  idleAction = allActions[0];  }
                if (allActions.Length >= 2) {  hitAction = allActions[1];  }
                if (allActions.Length >= 3) {  hitWaitAction = allActions[2];  }
                if (allActions.Length >= 4) {  resetAction = allActions[3];  }
                if (allActions.Length == 5) { successAction = allActions[4]; }
            }
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            m_bEnd = false;
            // Counted before ParseData and regardless of pitState, so hits during a cycle still
            // count toward activation.
            attackCount++;
            Parent.Audio.PlayHurtedVoc();
            ParseData();
            PlayHitAction();
        }

        void PlayHitAction()
        {
            if (this.activeKey == 2)//消耗性
            {
                // A hit while the pit is mid-cycle or complete plays nothing.
                if (pitState == ePitState.Idle)
                {
                    beHitEntityActingData = BehaviorData.GetSkillActing(this.hitAction);
                    Parent.Behavior.PlayAct(beHitEntityActingData, false, 0, false);
                    pitState = ePitState.Hitted;
                }
            }
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (this.activeKey == 2)//消耗性
            {
                CheckAutoReset();
            }
            else//永久性
            {
                // For a permanent pit m_bEnd turns true on the first update that has a behavior,
                // so the state ends in that same update.
                if (Behavior != null && !m_bEnd)
                {
                    m_bEnd = true;
                }
                if (m_bEnd && Behavior != null)
                {
                    if (!Parent.Attribute.IsAlive)
                    {
                        Behavior.DoDead(DeadType.Normal);
                    }
                    else
                    {
                        GotoBrotherState(LSDef.STATE_ENTITY_IDLE);
                    }
                }
            }
        }
        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            if (hitAction.Equals(ActingName))
            {
                // The reset delay is measured from the end of the hit action, not from the hit
                // itself.
                startTimer = true;
                CheckActivePit();

                XplActTemplate.StructActTemplate actTemplate = BehaviorData.GetSkillActing(this.hitWaitAction);
                Parent.Behavior.PlayAct(actTemplate, false, 0, false);

                pitState = ePitState.HitWait;
            }
            // Checked independently of the hit action, so one ending matches both if the two names
            // are equal.
            if (resetAction.Equals(ActingName))
            {
                pitState = ePitState.Idle;
                Parent.Behavior.StateMain.GotoSubState((int)LSDef.STATE_ENTITY_IDLE);
                // Reports the pit inactive; CheckActivePit reports it active under the same event
                // type.
                this.game.GameEventManager.UpdateEventData(GameEventType.PitActive, Parent.PID, false);
            }
        }

        void CheckAutoReset()
        {
            if (pitState == ePitState.Complete)
            {
                return;
            }
            if (startTimer && this.bAutoReset)
            {
                timer++;
                // The millisecond setting is converted to frames and timer advances once per
                // update, so if the conversion gives 30 frames the reset plays on the 30th update
                // after the hit action ends.
                if (timer >= LSDefine.MilliSecondToFrame(this.AutoResetTime))
                {
                    timer = 0;
                    startTimer = false;
                    XplActTemplate.StructActTemplate actTemplate = BehaviorData.GetSkillActing(this.resetAction);
                    Parent.Behavior.PlayAct(actTemplate, false, 0, false);
                    pitState = ePitState.Reset;
                }
            }
        }
        void CheckActivePit()
        {
            LSPitBehavior behavior = this.Parent.Behavior as LSPitBehavior;
            // Passes the consumable key 2 and the cumulative hit count; only a true result raises
            // the PitActive event.
            if (behavior.CheckActiveComplete(2, this.attackCount))
            {
                this.game.GameEventManager.UpdateEventData(GameEventType.PitActive,this.Parent.PID, true);
            }
        }

        void OnEventActiveComplete()
        {
            // Setting Complete first makes CheckAutoReset ignore any running timer.
            pitState = ePitState.Complete;
            XplActTemplate.StructActTemplate actTemplate = BehaviorData.GetSkillActing(this.successAction);
            Parent.Behavior.PlayAct(actTemplate, false, 0, false);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSPitState_BeAttack)
            {
                LSPitState_BeAttack source = (other as LSPitState_BeAttack);
            // Copies every field, including the parsed action names and the timer, so a restored
            // instance resumes mid-cycle.
            m_bEnd = source.m_bEnd;
            attackCount = source.attackCount;
            activeKey = source.activeKey;
            idleAction = source.idleAction;
            hitAction = source.hitAction;
            hitWaitAction = source.hitWaitAction;
            resetAction = source.resetAction;
            successAction = source.successAction;
            bAutoReset = source.bAutoReset;
            AutoResetTime = source.AutoResetTime;
            startTimer = source.startTimer;
            timer = source.timer;
            pitState = source.pitState;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
