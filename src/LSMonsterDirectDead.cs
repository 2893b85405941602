/*
 * Kills the monster the moment this entrance state begins, calling DoDead with DirectDead and no
 * killing entity. Its other hooks do nothing, and Overwrite has no fields to copy, so it only
 * forwards to the base.
 */
using BattleLogic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterDirectDead : LSEntityEntranceState
    {
        public LSMonsterDirectDead()
        {

        }

        public LSMonsterDirectDead(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            Parent.Behavior.DoDead(DeadType.DirectDead, null);
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnStateEnd()
        {
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite()) return;
            if (other is LSMonsterDirectDead)
            {
                LSMonsterDirectDead s =other as LSMonsterDirectDead;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
