namespace GameData
{
    /// <summary>
    /// 残影的样式。
    /// </summary>
    public enum GhostringType
    {
        OriginalGhost = 0,
    }
}
