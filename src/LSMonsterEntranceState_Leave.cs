/*
 * Runs a monster's exit as a list of EntranceParam steps. OnStateBegin makes the monster
 * invulnerable, drops ground blocking and loads the first step. OnUpdate starts a step only when
 * the behavior is idle, choosing MoveTo, JumpTo, UseSkill or DirectDead from the step's leave
 * action; a direct leave kills the monster with a dissolve instead. ActionOk advances, and
 * ActionFail or the last ActionOk lifts invulnerability, as does leaving the state.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterEntranceState_Leave : LSEntityEntranceState
    {
        /// <summary>
        /// m_iAttackStep indexes this list and m_iMaxAttackStep is its count. m_bActive means the
        /// current step has not been started yet.
        /// </summary>
        private List<EntranceParam> m_listAction;
        protected int m_iAttackStep;
        protected int m_iMaxAttackStep;
        bool m_bActive;

        EntranceParam m_curLeaveParam = null;

        #region constructor
        public LSMonsterEntranceState_Leave() : base()
        {
        }

        public LSMonsterEntranceState_Leave(LSGame game, int stateid, LSState parent)
           : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg((int)DgMsgID.ActionOk, OnEnAndExOK);
            RegisterMsg((int)DgMsgID.ActionFail, OnEnAndExFail);

            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MoveTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.JumpTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.UseSkill, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.DirectDead, this));

            base.OnStateInit();
        }
        #endregion

        #region Action
        /// <summary>
        /// parameter[0] must be a List&lt;EntranceParam&gt;. With an empty list, m_curLeaveParam
        /// keeps its earlier value, and if that is null, OnUpdate does nothing.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            Parent.Transform.EnableGroundBlock = false;
            //状态表现人不可选中、无敌、不可被攻击
            Parent.GodComp.ForceSetGod(true);

            m_listAction = (List<EntranceParam>)parameter[0];

            m_iAttackStep = 0;
            m_iMaxAttackStep = m_listAction.Count;
            m_bActive = true;
            if(m_iMaxAttackStep > 0) m_curLeaveParam = m_listAction[m_iAttackStep];
        }
        #endregion

        protected override void OnUpdate()
        {
            // No step loaded means no leave action at all.
            if(m_curLeaveParam == null) return;

            //退场
            if(m_bActive && m_curLeaveParam.actLeave == LeaveAction.direct)
            {
                // DoDead runs here on every update while m_bActive stays set. Only the idle branch
                // below clears m_bActive, and it starts no child for direct.
                Parent.Behavior.DoDead(DeadType.Dissolve);
            }
            // A busy monster pushes the step's start to a later update.
            if(m_bActive && Parent.Behavior.IsIdle())
            {

                if(m_curLeaveParam.actLeave == LeaveAction.goAway || m_curLeaveParam.actLeave == LeaveAction.monsGoIn)
                {
                    // vecEndPos is an offset that is turned into a world point here, on a copy
                    // so the shared param keeps its offset.
                    EntranceParam moveParam = new EntranceParam();
                    moveParam.Overwrite(m_curLeaveParam);
                    moveParam.vecEndPos += Parent.Transform.Pos;
                    GotoSubState((int)LSEntityEntranceStateType.MoveTo, new object[] { moveParam });
                }
                else if(m_curLeaveParam.actLeave == LeaveAction.JumpLeave)
                {
                    GotoSubState((int)LSEntityEntranceStateType.JumpTo, new object[] { m_curLeaveParam.jumpSpeed });
                }
                else if(m_curLeaveParam.actLeave == LeaveAction.useSkill)
                {
                    GotoSubState((int)LSEntityEntranceStateType.UseSkill, new object[] { m_curLeaveParam.skillID });
                }
                else if(m_curLeaveParam.actLeave == LeaveAction.kapu)
                {
                    GotoSubState((int)LSEntityEntranceStateType.DirectDead);
                }

                // Cleared even when actLeave matches no case, so such a step starts nothing and
                // just waits for an ActionOk or ActionFail.
                m_bActive = false;
            }
        }

        protected override void OnStateEnd()
        {
            Parent.GodComp.ForceSetGod(false);
        }

        #region 消息响应
        public void OnEnAndExFail()
        {
            Finish();
        }

        /// <summary>
        /// Only lifts the forced god mode and does not leave the state; OnStateEnd lifts it again
        /// when the state ends.
        /// </summary>
        private void Finish()
        {
            Parent.GodComp.ForceSetGod(false);
        }

        /// <summary>
        /// With two steps, the first ActionOk loads step 1 and sets m_bActive, so the next idle
        /// update starts it. The second makes m_iAttackStep 2 and finishes.
        /// </summary>
        public void OnEnAndExOK()
        {
            m_iAttackStep++;
            if(m_iAttackStep >= m_iMaxAttackStep)
            {
                Finish();
                return;
            }
            m_curLeaveParam = m_listAction[m_iAttackStep];

            m_bActive = true;
        }
        #endregion

        #region copy&clone
        /// <summary>
        /// The list and the current step are overwritten into this object's own instances, which
        /// are created when missing; each is nulled when the source's is null.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSMonsterEntranceState_Leave)
            {

                LSMonsterEntranceState_Leave o = other as LSMonsterEntranceState_Leave;
                if(o.m_listAction == null)
                {
                    m_listAction = null;
                }
                else
                {
                    if(m_listAction == null) m_listAction = new List<EntranceParam>();
                    m_listAction.Overwrite(o.m_listAction);
                }
                m_iAttackStep = o.m_iAttackStep;
                m_iMaxAttackStep = o.m_iMaxAttackStep;
                m_bActive = o.m_bActive;
                if(o.m_curLeaveParam == null)
                {
                    m_curLeaveParam = null;
                }
                else
                {
                    if(m_curLeaveParam == null) m_curLeaveParam = new EntranceParam();
                    m_curLeaveParam.Overwrite(o.m_curLeaveParam);
                }

            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion

    }
}
