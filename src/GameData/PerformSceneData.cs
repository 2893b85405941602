namespace GameData
{
    /// <summary>A scene shown during a scenario (story) performance.</summary>
    public class PerformSceneData
    {
        public int nID;
    }
}
