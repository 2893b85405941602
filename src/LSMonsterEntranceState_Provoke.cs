/*
 * Entrance step that makes a monster provoke a given number of times. OnStateBegin stores the
 * count and asks OnUpdate to switch the main behavior state to DragProvoke. Each ProvokeEnd
 * message takes one from the count. It then either asks for another DragProvoke or, once the count
 * is at or below Constant0, has OnUpdate raise ActionOk so the owning entrance state moves on.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterEntranceState_Provoke : LSEntityEntranceState
    {
        int m_nProvokeTimes;
        bool m_bEnd = false;
        bool m_bProvoke = false;

        #region constructor
        public LSMonsterEntranceState_Provoke() : base()
        {
        }

        public LSMonsterEntranceState_Provoke(LSGame game, int stateid, LSState parent)
           : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            RegisterMsg((int)DgMsgID.ProvokeEnd, OnProvokeEnd);
        }
        #endregion

        #region Action
        /// <summary>
        /// parameter[0] must be a boxed int, the count PlayAction passes. The first DragProvoke is
        /// asked for whatever the count, so even a count already at or below Constant0 provokes
        /// once.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            m_bEnd = false;
            m_bProvoke = true;

            m_nProvokeTimes = (int)parameter[0];
        }

        private void DoProvoke()
        {
            if(Parent.Attribute.IsAlive)
            {
                Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.DragProvoke);
            }
        }
        #endregion

        protected override void OnUpdate()
        {
            // Both flags are acted on only while the monster is alive; for a dead monster they
            // stay set and nothing is sent.
            if(Parent.Attribute.IsAlive)
            {
                if(m_bEnd)
                {
                    // Raised on the parent entrance state, where
                    // LSMonsterEntranceState_Enter.OnEnAndExOK advances to the next step.
                    GetParent().ProcessMsg((int)DgMsgID.ActionOk, MsgDispatchDir.Children);
                    m_bEnd = false;
                }
                if(m_bProvoke)
                {
                    m_bProvoke = false;
                    DoProvoke();
                }
            }
        }

        protected override void OnStateEnd()
        {
        }

        #region 消息响应
        public void OnProvokeEnd()
        {
            m_nProvokeTimes--;
            if(m_nProvokeTimes <= LogicDefineConstant.Constant0)
            {
                m_bEnd = true;
            }
            else
            {
                m_bProvoke = true;
            }

            SetDoEventReturnFlag(false);
        }
        #endregion

        #region copy&clone

        public override void Overwrite(LSState other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSMonsterEntranceState_Provoke)
            {

                LSMonsterEntranceState_Provoke o = other as LSMonsterEntranceState_Provoke;
                m_nProvokeTimes = o.m_nProvokeTimes;
                m_bEnd = o.m_bEnd;
                m_bProvoke = o.m_bProvoke;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion
    }
}
