/*
 * Forwards each key press received in this state to the launcher behavior's DoZhanglingjianEvent;
 * every other hook only calls the base class. The behavior is cached from Behavior at state begin,
 * so presses do nothing before a begin or when Behavior is not an LSMissileLauncherBehavior.
 * Overwrite restores that behavior for rollback.
 */
using UnityEngine;

using GameData;
using AbstractVisual;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMissileLauncherState_Zhanglingjian : LSEntityState
    {
        private LSMissileLauncherBehavior m_cMissileBehavior;

        #region 方法

        public LSMissileLauncherState_Zhanglingjian() : base() { }
        public LSMissileLauncherState_Zhanglingjian(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

        protected override void OnStateInit()
        {
            base.OnStateInit();     
        }

        // 生效
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // Behavior can be of another type, in which case the `as` cast leaves this null and
            // key presses are ignored.
            m_cMissileBehavior = Behavior as LSMissileLauncherBehavior;
        }

        // 结束
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        // 刷新
        protected override void OnUpdate()
        {
            base.OnUpdate();          
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            base.OnKeyDown(input);
            LauncherOnKeyDown();
        }

        public void LauncherOnKeyDown()
        {
            if(m_cMissileBehavior != null)
            {
                m_cMissileBehavior.DoZhanglingjianEvent();
            }
        }
        /// <summary>
        /// Copies into this state's existing behavior object through its Overwrite, creating one
        /// only when none exists; a null source clears it. Base and custom overwrites run whatever
        /// type other is.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSMissileLauncherState_Zhanglingjian)
            {
                LSMissileLauncherState_Zhanglingjian o = other as LSMissileLauncherState_Zhanglingjian;

                if (o.m_cMissileBehavior == null)
                {
                    this.m_cMissileBehavior = null;
                }
                else
                {
                    if (this.m_cMissileBehavior == null)
                        this.m_cMissileBehavior = new LSMissileLauncherBehavior();
                    this.m_cMissileBehavior.Overwrite(o.m_cMissileBehavior);
                }

            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
