/*
 * Result reason codes: none (0), entity dead, time over, contact dropped, exit.
 */
namespace BattleLogic
{
    public enum eResultReason
    {
        eResultReason_None,
        eResultReason_EntityDead,
        eResultReason_TimeOver,
        eResultReason_ContactDroped,
        eResultReason_Exit,
    }
}
