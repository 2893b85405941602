namespace GameData
{
    /// <summary>
    /// 霸体类型；0 为无霸体。
    /// </summary>
    public enum lSSteadyType
    {
        lsStead_Stoic = 1,
        lsStead_Freeze,
        lsStead_Lock,
    }
}
