namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class BehaviorDataIndex
    {
        public const int CommanderSurvive = (int)EM_BehaviorData.BehaviorData_CommanderSurvive;
    }
}
