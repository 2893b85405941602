namespace GameData
{
    /// <summary>
    /// 特效跟随方式，取自表里的整数（buff 特效的 nFollowType）。
    /// </summary>
    public enum FollowType
    {
    }
}
