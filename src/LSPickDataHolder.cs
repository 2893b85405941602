namespace BattleLogic
{
    /// <summary>
    /// A scene's ground pick data as the loader hands it over: a grid of nWidth × nHeight cells
    /// over the walk plane (x, z), each nPickX wide and nPickY deep (fixed-point units), whose
    /// corner cell (0, 0) starts at (nOriginX, nOriginZ). Per cell, row by row (index
    /// iy * nWidth + ix): its ground height and whether it is blocked. An empty holder (no cells)
    /// means the scene has no pick data.
    /// </summary>
    public class LSPickDataHolder
    {
        public int nWidth;
        public int nHeight;
        public int nPickX;
        public int nPickY;
        public long nOriginX;
        public long nOriginZ;
        public int[] arrHeight;
        public bool[] arrBlocked;
    }
}
