/*
 * Vehicle entrance phase: None (0), Enter or Leave.
 */
namespace BattleLogic
{
    public enum eVehicleEntranceType
    {
        None,
        Enter,
        Leave,
    }
}
