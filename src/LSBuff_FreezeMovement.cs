/*
 * Adds nothing of its own in these hooks. Init only runs the base, enter and exit are empty, and
 * Overwrite only calls the base copy and Overwrite_Custom.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_FreezeMovement : LSBuffComponent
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
        }

        public override void OnExit()
        {
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_FreezeMovement)
            {
                LSBuff_FreezeMovement otherT = other as LSBuff_FreezeMovement;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
