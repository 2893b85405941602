namespace GameData
{
    /// <summary>
    /// 延迟播放动作音效的参数（表现层使用，逻辑只转交）。
    /// </summary>
    public class DelayPlayActionSound
    {
    }
}
