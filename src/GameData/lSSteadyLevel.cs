namespace GameData
{
    /// <summary>
    /// 霸体等级，越大越稳；0 为无。
    /// </summary>
    public enum lSSteadyLevel
    {
        Level_Unstable = 1,
        Level_Steady,
    }
}
