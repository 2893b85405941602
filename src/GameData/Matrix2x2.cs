namespace GameData
{
    /// <summary>
    /// 地面上的矩形范围（逻辑坐标，闭区间）：X 对应世界 x，Y 对应世界 z。
    /// 由 GroundPickManager.AddGroundEntity 填写，调用方读回作为占地范围。
    /// </summary>
    public class Matrix2x2
    {
        public long MinX;
        public long MinY;
        public long MaxX;
        public long MaxY;

        public void Overwrite(Matrix2x2 other)
        {
            MinX = other.MinX;
            MinY = other.MinY;
            MaxX = other.MaxX;
            MaxY = other.MaxY;
        }
    }
}
