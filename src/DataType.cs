/*
 * Lists behavior data kinds. DataTypeCount comes last, so its value, 10, equals the number of
 * kinds before it.
 */
using GameData;

namespace BattleLogic
{
    public enum DataType
    {
        BehaviorData_CommanderSurvive,
        BehaviorData_SlowDown,
        BehaviorData_Catch,
        BehaviorData_BeAttackShake,
        BehaviorData_HurtDisappear,
        BehaviorData_LockPath,
        BehaviorData_StandBeHitProtect,
        BehaviorData_BeAttack,
        BehaviorData_Restricted,
        BehaviorData_Visual,
        DataTypeCount,
    };
}
