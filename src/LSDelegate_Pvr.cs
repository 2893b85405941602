/*
 * Subclass of LSGameDelegate that adds no members of its own.
 */
using BattleLogic;

namespace BattleLogic
{
    public class LSDelegate_Pvr : LSGameDelegate
    {
        public LSDelegate_Pvr()
        {
        }
    }
}
