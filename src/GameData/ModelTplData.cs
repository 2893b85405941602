namespace GameData
{
    /// <summary>
    /// A model entry: the model whose skill actings are loaded.
    /// </summary>
    public class ModelTplData
    {
        public string strModelName;
    }
}
