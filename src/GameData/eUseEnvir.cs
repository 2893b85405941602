namespace GameData
{
    /// <summary>
    /// 资源使用环境: the environment assets are preloaded for. Its int value is part of the preload cache key
    /// (LSVisualhelper.PreloadAssetsParam).
    /// </summary>
    public enum eUseEnvir
    {
        /// <summary>Scene preload at the start of a battle (LSScenePreLoad).</summary>
        Battle = 0,
        /// <summary>Preload of one entity's assets when it is created (LSPreload).</summary>
        Report = 1,
    }
}
