namespace GameData
{
    /// <summary>
    /// A model part (by name) and the main texture it keeps or gets.
    /// </summary>
    public class ObjectMainTexture
    {
        public string name;
        public string texture;
    }
}
