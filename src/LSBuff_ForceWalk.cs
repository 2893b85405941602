/*
 * Forces EntityLogic into walking while the buff is active: OnEnter turns ForcWalkByBuff on and
 * OnExit turns it off again. The buff keeps no state of its own, so Overwrite only passes on to
 * the base copy and the custom hook.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 强制进入走路状态
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_ForceWalk : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            EntityLogic.Behavior.ForcWalkByBuff(true);
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
            EntityLogic.Behavior.ForcWalkByBuff(false);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_ForceWalk)
            {
                LSBuff_ForceWalk otherT = other as LSBuff_ForceWalk;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
