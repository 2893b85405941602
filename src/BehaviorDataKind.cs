/*
 * Each constant is the int value of the EM_BehaviorData member with the matching name, so it
 * always names the same slot as that member.
 */
namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class BehaviorDataKind
    {
        public const int BeAttackShake = (int)EM_BehaviorData.BehaviorData_BeAttackShake;
        public const int CommanderSurvive = (int)EM_BehaviorData.BehaviorData_CommanderSurvive;
        public const int HurtDisappear = (int)EM_BehaviorData.BehaviorData_HurtDisappear;
        public const int SlowDown = (int)EM_BehaviorData.BehaviorData_SlowDown;
    }
}
