/*
 * Waits for the idle-event message, whose handler only sets m_bIdleEnd. The switch itself happens
 * in the next OnUpdate, which also clears the flag. OnStateBegin clears it too, so each entry into
 * Idle starts waiting afresh.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_Idle : LSAIState
    {
        /// <summary>
        /// Set by OnActivateEvent and consumed by OnUpdate. Overwrite copies it, so a restored
        /// snapshot keeps a pending switch.
        /// </summary>
        private bool m_bIdleEnd = false;

        public LSAIIntention_Idle()
        {

        }

        public LSAIIntention_Idle(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            base.RegisterMsg((int)MsgType.MGT_STATE_INTENTION_EVENT_IDLE, OnActivateEvent);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_bIdleEnd = false;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_bIdleEnd)
            {
                if (Parent.Kind == EM_ENTITY_KIND.EK_PLAYER)  //玩家才会切换为主状态
                {
                    GotoBrotherState((int)LSAI_State.LSAI_ENGAGE);
                    m_bIdleEnd = false;
                }
                else
                {//非玩家单位 切换为巡逻状态
                    GotoBrotherState((int)LSAI_State.LSAI_GOTO_NEXT);
                    m_bIdleEnd = false;
                }
            }
        }

        public void OnActivateEvent()
        {
            m_bIdleEnd = true;
            //根据外部设置，本状态是否需要拦截下一层的事件执行权。
            //ex：switch/select isReturn=false; if/condition/parallel根据子条件可能会设置返回值为false; sequence孩子无法设置这个值,默认直接返回true;
            SetDoEventReturnFlag(false);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_Idle)
            {
                LSAIIntention_Idle src_state = other as LSAIIntention_Idle;
                m_bIdleEnd = src_state.m_bIdleEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
