/*
 * Buff component with no parameters or state of its own. It turns the owner's GodComp on (passing
 * black) when the buff enters and off (again with black) when it exits. It skips both calls when
 * the entity has no GodComp.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_Invisible : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        public override void OnEnter()
        {
            if (EntityLogic.GodComp != null)
                EntityLogic.GodComp.OnToBeGod(true, LColor.black);
        }

        public override void OnExit()
        {
            if (EntityLogic.GodComp != null)
                EntityLogic.GodComp.OnToBeGod(false, LColor.black);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_Invisible)
            {
                var o = other as LSBuff_Invisible;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
