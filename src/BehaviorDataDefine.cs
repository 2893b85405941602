namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class BehaviorDataDefine
    {
        public const int Catch = (int)EM_BehaviorData.BehaviorData_Catch;
    }
}
