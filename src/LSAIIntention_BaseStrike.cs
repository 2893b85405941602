/*
 * Base for strike sub-states: OnStateBegin reads a skill id from parameter[0], marks the AI system
 * as striking and queues that skill on the locomotion state. m_bIsSkillEnd becomes true either
 * when a SkillEnd message arrives or after MAX_STRIKE_TIME updates without one, and subclasses
 * read and clear it in their OnUpdate. A SwitchNextAction message is turned into an attack key
 * press on the parent's main behavior state.
 */
using GameData;
using BehaviourData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSAIIntention_BaseStrike : LSAIState
    {
        #region 类型注册====================
        #endregion
        #region 构造函数====================
        public LSAIIntention_BaseStrike()
            : base()
        {
        }
        public LSAIIntention_BaseStrike(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }
        #endregion
        #region 成员变量====================
        /// <summary>
        /// Set by OnSkillEnd or by the timeout in OnUpdate; after begin nothing here clears it, so
        /// subclasses reset it themselves once handled.
        /// </summary>
        public bool m_bIsSkillEnd = false;
        protected int m_fLastTime = 0;
        protected int m_fCurrTime = 0;
        /// <summary>
        /// Example: at Config.FRAME_RATE 30 this is 150, so without a SkillEnd message the flag is
        /// first set on update 151 and then every 151 updates.
        /// </summary>
        private readonly int MAX_STRIKE_TIME = 5 * Config.FRAME_RATE;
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
            RegisterMsg((int)ScriptMsgCode.SwitchNextAction, OnSwitchNextAction);
            RegisterMsg((int)LocomotionMsgCode.SkillEnd, OnSkillEnd);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_bIsSkillEnd = false;
            m_fCurrTime = 0;
            m_fLastTime = 0;
            // parameter must be non-null with an int first element.
            int skillID = (int)parameter[0];
            //是否正在发动技能
            AISystem._isStriking = true;
            //AI机会性进攻事件。自行操作时无效。
            AISystem._isOpportunityStrikeLocked = true;
            //进攻次数加1
            AISystem.bAttackOnce = true;
            //面朝目标
            if (Parent.Kind == (int)CharacterKind.Player)
                AISystem.FaceTarget(true);
            //进攻目标
            AISystem.LocomotionState.AddSkillEvent((int)LocomotionMsgCode.NewSkill, skillID);
            AISystem.LocomotionState.UpdateEvent();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            m_fCurrTime++;
            if (m_fCurrTime - m_fLastTime > MAX_STRIKE_TIME)
            {
                m_fLastTime = m_fCurrTime;
                m_bIsSkillEnd = true;
            }
        }
        #endregion
        #region StrikeState消息成员==========
        public void OnSwitchNextAction()
        {
            AttackKeyPressed();
            //仅仅用来提示
            SetDoEventReturnFlag(false);
        }
        public void AttackKeyPressed()
        {
            // Feeds InputKeyDefine.KeyAttack into Parent.Behavior.StateMain as if the attack key
            // had been pressed.
            Parent.Behavior.StateMain.OnKeyDown(InputKeyDefine.KeyAttack);
        }
        public void OnSkillEnd()
        {
            m_bIsSkillEnd = true;
            //仅仅用来提示
            SetDoEventReturnFlag(false);
        }
        #endregion
        #region 生成时需要用到的方法====================
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSAIIntention_BaseStrike) { LSAIIntention_BaseStrike src = other as LSAIIntention_BaseStrike;
                m_bIsSkillEnd = src.m_bIsSkillEnd;
                m_fLastTime = src.m_fLastTime;
                m_fCurrTime = src.m_fCurrTime; }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
