/*
 * Base state for copy stages that keeps an optional copy reference next to the usual state id and
 * parent.
 */
using GameData;
namespace BattleLogic
{
    public class LSCopyState : LSState
    {
        private LSCopy copy = null;
        public LSCopyState(LSGame game, int stateid = -1, LSState parent = null, LSCopy copy = null)
            : base(game, stateid, parent)
        {
            this.copy = copy;
        }
    }
}
