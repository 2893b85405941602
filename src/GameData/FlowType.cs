namespace GameData
{
    /// <summary>
    /// 特效跟随方式。
    /// </summary>
    public enum FlowType
    {
        FT_End,
    }
}
