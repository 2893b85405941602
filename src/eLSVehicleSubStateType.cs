namespace BattleLogic
{
    /// <summary>
    /// States of a vehicle; each is its CommonEntityState id.
    /// </summary>
    public enum eLSVehicleSubStateType
    {
        Run = (int)CommonEntityState.Vehicle_Run,
        Leave = (int)CommonEntityState.Vehicle_Leave,
    }
}
