/*
 * Base for script-driven AI states: OnStateInit caches the AI system in m_AISystem and routes the
 * LocomotionMsgCode.SkillEnd message to NewAction, which subclasses override to queue their next
 * actions. Overwrite rebuilds m_AISystem from another script's AI system, creating one of the same
 * runtime type when needed.
 */
using GameData;
using libLockstep;
using System;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSAIScript : LSAIState
    {
        #region 订阅事件====================================
        /// <summary>
        /// Set in OnStateInit from GetAISystem and used by subclasses in NewAction, so it is null
        /// before init.
        /// </summary>
        protected LSAISystem m_AISystem;
        #endregion

        #region 构造/析构函数========================
        public LSAIScript()
            : base()
        {
        }

        /// <summary>
        /// Uses state id -1 and no parent.
        /// </summary>
        public LSAIScript(LSGame game)
            : base(game, -1, null)
        {

        }

        public LSAIScript(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }
        public LSAIScript(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
            : base(game, stateid, parent, baseAISystem)
        {

        }
        #endregion
        #region State载入/卸载========================
        //需要克隆的数据
        protected override void OnStateInit()
        {
            base.OnStateInit();
            //需要克隆的AI系统
            m_AISystem = GetAISystem();

            //消息注册
            RegisterMsg((int)LocomotionMsgCode.SkillEnd, OnNewAction);
        }
        #endregion
        #region Script消息成员==========
        public void OnNewAction()
        {
            NewAction();
            //仅仅用来提示
            SetDoEventReturnFlag(false);
        }
        #endregion
        #region Script 虚函数==========
        /// <summary>
        /// Does nothing here; subclasses queue their skills and events in it.
        /// </summary>
        protected virtual void NewAction()
        {

        }
        #endregion
        #region 生成时需要用到的方法====================
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSAIScript) { LSAIScript src = other as LSAIScript;
                do {
                    if (src.m_AISystem == null) { m_AISystem = null; break; }
                    // Activator.CreateInstance needs the source's runtime type to have a public
                    // parameterless constructor.
                    if (m_AISystem == null) m_AISystem = Activator.CreateInstance(src.m_AISystem.GetType()) as LSAISystem;
                    m_AISystem.Overwrite(src.m_AISystem);
                } while (false);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
