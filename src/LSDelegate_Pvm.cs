/*
 * Declares an empty LSGameDelegate subclass for PvM play, adding no members.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSDelegate_Pvm : LSGameDelegate
    {
       
        public LSDelegate_Pvm() : base()
        {
        }
    }
}
