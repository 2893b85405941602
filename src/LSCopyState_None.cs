/*
 * Copy state with no behaviour of its own, built for the none type.
 */
namespace BattleLogic
{
    public class LSCopyState_None : LSCopyState
    {
        public LSCopyState_None(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
      
        }
    }
}
