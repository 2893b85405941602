/*
 * Game-bound LSBase with empty virtual hooks for activation, showing, hiding and lockstep updates,
 * so a derived class decides what each one does.
 */
using BattleLogic;

namespace AbstractVisual
{
    /// <summary>
    /// 场景环境运动引导器
    /// </summary>
    public class LSSceneGogo : LSBase
    {
        public LSSceneGogo(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// 激活
        /// </summary>
        public virtual void Active()
        {
        }
        /// <summary>
        /// 失活
        /// </summary>
        public virtual void Deactive()
        {
         
        }

        /// <summary>
        /// Show and the first Hide take the same m_bRightCut flag, while the parameterless Hide is
        /// a separate override point.
        /// </summary>
        public virtual void Show(bool m_bRightCut)
        {
        }

        public virtual void Hide(bool m_bRightCut)
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void UpdateLockstep()
        {
        }
    }
}
