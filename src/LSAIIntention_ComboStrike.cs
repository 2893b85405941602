/*
 * Plays a chain of skills supplied by AISystem.GetCurComboSkillID, starting the next one each time
 * the previous skill ends or times out. When the id is GlobleDefine.SKL_INVALID the chain is over,
 * and the state moves to Assault if a target can be registered or to Idle otherwise. Ending the
 * state clears the striking flag and the combo data.
 */
using GameData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSAIIntention_ComboStrike : LSAIIntention_BaseStrike
    {
        #region 类型注册====================
        #endregion
        #region 构造函数====================
        public LSAIIntention_ComboStrike()
            : base()
        {
        }
        public LSAIIntention_ComboStrike(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }
        #endregion
        #region 成员变量====================
        private int skillID;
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

        /// <summary>
        /// Replaces the base begin entirely: parameter is not read, and unlike the base version it
        /// leaves _isOpportunityStrikeLocked unchanged.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            m_bIsSkillEnd = false;
            m_fCurrTime = 0;
            m_fLastTime = 0;
            skillID = AISystem.GetCurComboSkillID();

            //是否正在发动技能
            AISystem._isStriking = true;
            //进攻次数加1
            AISystem.bAttackOnce = true;
            //面朝目标
            if (Parent.Kind == (int)CharacterKind.Player)
                AISystem.FaceTarget(true);
            //进攻目标
            AISystem.LocomotionState.AddSkillEvent((int)LocomotionMsgCode.NewSkill, skillID);
            AISystem.LocomotionState.UpdateEvent();
        }

        /// <summary>
        /// base.OnStateEnd is not called here.
        /// </summary>
        protected override void OnStateEnd()
        {
            //是否正在发动技能
            AISystem._isStriking = false;
            AISystem.ResetCurComboData();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (m_bIsSkillEnd)
            {
                // Each ended skill asks for the next id; a valid one is queued straight away
                // without leaving this state.
                skillID = AISystem.GetCurComboSkillID();
                if (skillID != GlobleDefine.SKL_INVALID)
                {
                    //进攻目标
                    AISystem.LocomotionState.AddSkillEvent((int)LocomotionMsgCode.NewSkill, skillID);
                    AISystem.LocomotionState.UpdateEvent();
                }
                else
                {
                    if (AISystem.RegisterTarget())
                        GotoBrotherState((int)BehaviourData.LSAI_IState.Assault);
                    else
                        GotoBrotherState((int)BehaviourData.LSAI_IState.Idle);
                }
                m_bIsSkillEnd = false;
            }
        }
        #endregion
        #region 生成时需要用到的方法====================
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSAIIntention_ComboStrike) { LSAIIntention_ComboStrike src = other as LSAIIntention_ComboStrike;
                skillID = src.skillID; }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
