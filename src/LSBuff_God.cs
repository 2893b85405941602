/*
 * Makes EntityLogic invulnerable while the buff is active by forcing its GodComp on in OnEnter and
 * off in OnExit. No state of its own is kept, so Overwrite only passes on to the base copy.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 无敌
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_God : LSBuffComponent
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
            // Paired with the false call in OnExit.
            EntityLogic.GodComp.ForceSetGod(true);
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
            EntityLogic.GodComp.ForceSetGod(false);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_God)
            {
                LSBuff_God otherT = other as LSBuff_God;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
