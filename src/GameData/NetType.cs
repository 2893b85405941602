namespace GameData
{
    /// <summary>
    /// 客户端当前的网络类型（由宿主写入，逻辑只保存）。
    /// </summary>
    public enum NetType
    {
    }
}
