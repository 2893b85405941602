namespace BattleLogic
{
    /// <summary>
    /// Slots of the behaviour data table of LSBehaviorComponentData (10 slots); each behaviour
    /// adds the data it uses with AddBehaviorData at its slot. The other behaviour data names
    /// (BehaviorDataType, BehaviorDataId, …) give the same slots as ints.
    /// </summary>
    public enum EM_BehaviorData
    {
        BehaviorData_CommanderSurvive = 0,
        BehaviorData_SlowDown = 1,
        BehaviorData_Catch = 2,
        BehaviorData_BeAttackShake = 3,
        BehaviorData_HurtDisappear = 4,
        BehaviorData_LockPath = 5,
        BehaviorData_StandBeHitProtect = 6,
        BehaviorData_BeAttack = 7,
        BehaviorData_Restricted = 8,
        BehaviorData_Visual = 9,
    }
}
