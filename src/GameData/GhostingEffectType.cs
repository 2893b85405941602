namespace GameData
{
    /// <summary>
    /// 残影附带的特效种类（GhostingParam.ghostingEffectType 存为 int）。
    /// </summary>
    public enum GhostingEffectType
    {
        None = 0,
        ExplodeEffect,
    }
}
