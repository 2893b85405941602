namespace GameData
{
    /// <summary>
    /// 子弹存活时间到时的结果。DestoryTo 须为 0：调用方把 (int)DestoryTo 与本枚举直接比较。
    /// </summary>
    public enum eTimeOverResult
    {
        DestoryTo = 0,
        DropToGround = 1,
    }
}
