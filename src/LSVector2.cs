/// <summary>
/// 逻辑层二维定点向量（地面格子坐标、xz 平面偏移等），分量为 long，比例同 LSVector。
/// </summary>
public struct LSVector2
{
    /// <summary>
    /// Components use the LSVector scale, so 10000 is one engine unit.
    /// </summary>
    public long x;
    public long y;

    public LSVector2(long x, long y)
    {
        this.x = x;
        this.y = y;
    }

    public override string ToString()
    {
        return string.Format("({0},{1})", x, y);
    }
}
