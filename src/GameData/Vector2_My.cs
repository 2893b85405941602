namespace GameData
{
    /// <summary>
    /// A pair of whole numbers, such as a grid cell offset.
    /// </summary>
    public struct Vector2_My
    {
        public int x;
        public int y;

        public Vector2_My(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
