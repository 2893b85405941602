/*
 * Plays a commander's entrance actions one step at a time. Each step counts down its delayTime in
 * ticks and then enters the movement, jump, skill or air-landing sub-state chosen by its
 * BornAction. An EnAndExSOOk message advances to the next step, and the last step's success or any
 * EnAndExSFail moves to the finish brother state. That finish state receives false after success
 * and true after failure.
 */
using BattleLogic;
using GameData;
using DeepCopy;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSCommanderEntranceState_Active : LSEntityEntranceState
    {
        private List<GameData.EntranceParam> lstAction;
        protected int attackStep = 0; //用于计算该指挥官当前需要执行的Action步骤 
        /// <summary>
        /// Number of steps in lstAction, fixed at OnStateBegin.
        /// </summary>
        protected int maxAttackStep = 0;
        /// <summary>
        /// Set for one tick when a delay runs out; OnUpdate clears it and plays the current step.
        /// </summary>
        private bool bActive = false;
        /// <summary>
        /// True while the current step's delay is counting down.
        /// </summary>
        private bool bTime = false;
        private int delayTime = 0;
        private EntranceParam curEntranceParam = null;

        public LSCommanderEntranceState_Active()
        {

        }

        public LSCommanderEntranceState_Active(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg(RegisterMessageType.EnAndExSOOk, OnEnAndExOK);
            RegisterMsg(RegisterMessageType.EnAndExSFail, OnEnAndExFail);

            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MoveTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.JumpTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.UseSkill, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Airland, this));

            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            Parent.BehaviorData.EntranceFinished = false;
            lstAction = (List<GameData.EntranceParam>)parameter[0];
            attackStep = 0;
            // An empty list goes straight to the finish state, without touching ground blocking or
            // rendering.
            maxAttackStep = lstAction.Count;
            if (maxAttackStep == 0)
                GotoBrotherState((int)LSEntityEntranceStateType.CommanderActiveFinish, (object)null);
            else
            {
                Parent.Transform.EnableGroundBlock = false;
                delayTime = lstAction[attackStep].delayTime;
                bTime = true;
                bActive = false;
                curEntranceParam = lstAction[attackStep];
            }
        }

        private void PlayAction(GameData.EntranceParam param)
        {
            Parent.SetRender(true);
            if (Parent.Visual != null)
                Parent.Visual.SetActive(true);
            // Ground, NoMove and Appear all use MoveTo with the whole parameter. Jump and Air pass
            // only jumpSpeed, and Skill passes only skillID. Any other BornAction enters no
            // sub-state here.
            if (param.actBorn == GameData.BornAction.Ground || param.actBorn == GameData.BornAction.NoMove || param.actBorn == GameData.BornAction.Appear)
            {
                GotoSubState((int)LSEntityEntranceStateType.MoveTo, param);
            }
            else if (param.actBorn == GameData.BornAction.Jump)
            {
                GotoSubState((int)LSEntityEntranceStateType.JumpTo, param.jumpSpeed);
            }
            else if (param.actBorn == GameData.BornAction.Skill)
            {
                GotoSubState((int)LSEntityEntranceStateType.UseSkill, param.skillID);
            }
            else if (param.actBorn == GameData.BornAction.Air)
            {
                GotoSubState((int)LSEntityEntranceStateType.Airland, param.jumpSpeed);
            }
        }

        protected override void OnUpdate()
        {
            // Delay example: with delayTime 2, ticks leave 1, then 0, then -1. On the third tick
            // bActive is set and the action plays in that same tick, because the check below
            // follows. A delay of N therefore plays on tick N+1.
            if (bTime)
            {
                --delayTime;
                if (delayTime < 0)
                {
                    delayTime = 0;
                    bTime = false;
                    bActive = true;
                }
            }

            if (bActive)
            {
                bActive = false;
                PlayAction(curEntranceParam);
            }
        }

        protected override void OnStateEnd()
        {
        }

        public void OnEnAndExFail()
        {
            // The true argument reaches the finish state as its second parameter, where it selects
            // the air-landing death.
            GotoBrotherState((int)LSEntityEntranceStateType.CommanderActiveFinish, null, true);
        }

        public void OnEnAndExOK()
        {
            // Each success advances one step. After the last step the finish state gets false and
            // uses the normal entrance death.
            ++attackStep;
            if (attackStep >= maxAttackStep)
            {
                GotoBrotherState((int)LSEntityEntranceStateType.CommanderActiveFinish, null, false);
            }
            else
            {
                curEntranceParam = lstAction[attackStep];
                delayTime = curEntranceParam.delayTime;
                bTime = true;
                bActive = false;
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSCommanderEntranceState_Active)
            {
                LSCommanderEntranceState_Active s =other as LSCommanderEntranceState_Active;
                if (s.lstAction == null)
                {
                    lstAction = null;
                }
                else
                {
                    if (lstAction == null) lstAction = new List<GameData.EntranceParam>();
                    GameData.GameDataExtension.Overwrite(lstAction, s.lstAction);
                }
                // Step counters and timing flags are copied as plain values; the list and current
                // parameter are filled into objects owned by this instance.
                attackStep = s.attackStep;
                maxAttackStep = s.maxAttackStep;
                bActive = s.bActive;
                bTime = s.bTime;
                delayTime = s.delayTime;
                if (s.curEntranceParam == null)
                {
                    curEntranceParam = null;
                }
                else
                {
                    if (curEntranceParam == null) curEntranceParam = new GameData.EntranceParam();
                    curEntranceParam.Overwrite(s.curEntranceParam);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
