/*
 * A MOBA copy state with no behaviour of its own beyond LSState. Its Overwrite copies nothing
 * itself and only chains to the base and custom overwrites.
 */
namespace BattleLogic
{
    public class LSMobaCopyState_Normal : LSState
    {

        public LSMobaCopyState_Normal(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSMobaCopyState_Normal)
            {
                LSMobaCopyState_Normal o = other as LSMobaCopyState_Normal;
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
