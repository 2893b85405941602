namespace BattleLogic
{
    /// <summary>
    /// Named numbers of the logic.
    /// </summary>
    public static class LogicDefineConstant
    {
        public const int Constant0 = 0;
    }
}
