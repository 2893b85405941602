/*
 * Game-bound LSBase exposing Active, Deactive and UpdateLockstep as empty virtual methods. The
 * constructor only passes the game to LSBase, so the component holds no state of its own here.
 */
using BattleLogic;

namespace AbstractVisual
{
    /// <summary>
    /// 场景环境运动引导器
    /// </summary>
    public class LSSceneGuideCtrlComp : LSBase
    {
        public LSSceneGuideCtrlComp(LSGame game) : base(game)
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

        public virtual void UpdateLockstep()
        {
         
        }
    }
}
