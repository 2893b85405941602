/*
 * An integer X and Y pair for a path point.
 */
namespace BattleLogic
{
    public struct PathPos
    {
        public int nX;
        public int nY;
    }
}
