namespace GameData
{
    /// <summary>
    /// 配置表里的二维浮点向量（与引擎的 Vector2 区分，引用处用 using Vector2 = GameData.Vector2）。
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;
    }
}
