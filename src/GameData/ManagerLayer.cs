namespace GameData
{
    /// <summary>
    /// Holds the managers the data side shares; the battle uses only the data loader.
    /// </summary>
    public class ManagerLayer
    {
        private static ManagerLayer s_instance;

        public static ManagerLayer Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new ManagerLayer();
                }
                return s_instance;
            }
        }

        public DataLoader dataLoader = new DataLoader();
    }
}
