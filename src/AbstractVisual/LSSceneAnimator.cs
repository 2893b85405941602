/*
 * Scene animator that implements IMsgPipe. Its scene constructor ignores the scene argument, and
 * UpdateLockstep does nothing in this class.
 */
using BattleLogic;

namespace AbstractVisual
{
    public class LSSceneAnimator : IMsgPipe
    {
        /// <summary>
        /// 一定要有无参构造，因为IPool里面Activator.CreateInstance创建的时候需要无参构造
        /// </summary>
        public LSSceneAnimator()
        {
        }

        public LSSceneAnimator(object scene)
        {
        }

        public virtual void UpdateLockstep()
        {
        }

    }
}
