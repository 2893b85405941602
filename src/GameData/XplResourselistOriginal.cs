namespace GameData
{
    /// <summary>
    /// 资源列表模板表（原始表）。逻辑不读它的字段，快照只登记它的静态数据。
    /// </summary>
    public class XplResourselistOriginal
    {
    }
}
