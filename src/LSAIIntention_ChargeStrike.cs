/*
 * Runs the skill from LSAIIntention_BaseStrike and, once that skill ends or times out, moves to
 * DetourBehind if a target is still set, or sends the intention state to Idle otherwise. Init,
 * begin and end are the base steps unchanged.
 */
using GameData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSAIIntention_ChargeStrike : LSAIIntention_BaseStrike
    {
        #region 类型注册====================
        #endregion
        #region 构造函数====================
        public LSAIIntention_ChargeStrike()
            : base()
        {
        }
        public LSAIIntention_ChargeStrike(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }
        #endregion
        #region 类型逻辑数据收集函数====================
        #endregion
        #region class自定义接口方法============
        #endregion
        #region State载入/卸载========================
        //需要克隆的数据在这里传输
        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The flag is cleared after the switch so the same skill end is not handled twice.
            if (m_bIsSkillEnd)
            {
                if (AISystem.GetTarget() != null)
                {
                    // DetourBehind is a brother state, while Idle below is set on the intention
                    // state itself.
                    GotoBrotherState((int)BehaviourData.LSAI_IState.DetourBehind);
                }
                else
                {
                    AISystem.IntentionState.GotoSubState((int)BehaviourData.LSAI_IState.Idle);
                }
                m_bIsSkillEnd = false;
            }
        }
        #endregion
        #region 生成时需要用到的方法====================
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSAIIntention_ChargeStrike) { LSAIIntention_ChargeStrike src = other as LSAIIntention_ChargeStrike; }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
