namespace GameData
{
    /// <summary>
    /// 场景摆放实体上的一条特效警示配置（表现层使用，逻辑只转交列表）。
    /// </summary>
    public class effectWarningItem
    {
    }
}
