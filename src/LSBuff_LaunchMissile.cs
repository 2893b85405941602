/*
 * Launches the missile given by the buff template's nMissileID from the owner's MissileLauncher.
 * It fires once on enter, once per added stack and once per tick, and exit does nothing. An ID of
 * 0 or below launches nothing. The class holds no state, so Overwrite only defers to the base.
 */
using GameData;


namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_LaunchMissile : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        public override void OnEnter()
        {
            // On enter, a launch also needs a non-null listBuffTri. OnAddCount and OnTick skip
            // that check, and only OnTick first checks that MissileLauncher exists.
            if (Parent.buffTempData.nMissileID > 0)
            {
                if (Parent.buffTempData.listBuffTri != null)
                {
                    EntityLogic.MissileLauncher.LaunchMissile(Parent.buffTempData.nMissileID,null,null,0);
                }
            }
        }

        public override void OnExit()
        {
        }

        public override void OnAddCount()
        {
            if (Parent.buffTempData.nMissileID > 0)
            {
                EntityLogic.MissileLauncher.LaunchMissile(Parent.buffTempData.nMissileID, null, null, 0);
            }
        }

        public override void OnTick()
        {
            if (Parent.buffTempData.nMissileID > 0)
            {
                if (EntityLogic.MissileLauncher != null)
                    EntityLogic.MissileLauncher.LaunchMissile(Parent.buffTempData.nMissileID, null, null, 0);
            }
        }


        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuff_LaunchMissile) {
                var orig_other = other as LSBuff_LaunchMissile;

            }

            base.Overwrite(other);
            Overwrite_Custom(other);

        }
    };
}
