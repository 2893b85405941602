/*
 * Subclass of LSGameDelegate that adds no members of its own.
 */
namespace BattleLogic
{
    public class LSDelegate_BossWar : LSGameDelegate
    {
        public LSDelegate_BossWar()
        {
        }
    }
}
