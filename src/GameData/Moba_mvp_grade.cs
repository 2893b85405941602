namespace GameData
{
    /// <summary>Weights of the MOBA MVP score.</summary>
    public class Moba_mvp_grade
    {
        public int base_score;
        public int kd_ratio;
        public int dead_base_ratio;
        public int destoryTower_ratio;
    }
}
