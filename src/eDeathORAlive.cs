/*
 * Life stage codes: Alive (0), Dying (1), Dead (2).
 */
namespace BattleLogic
{
    public enum eDeathORAlive
    {
        Alive,
        Dying,
        Dead,
    }
}
