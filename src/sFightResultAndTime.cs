/*
 * Holds a fight result with the frame number at which the dead swop executes.
 */
namespace BattleLogic
{
    public struct sFightResultAndTime
    {
        public sFightResult m_fightResult;
        public int m_nDeadSwopExecuteFrame;
    }
}
