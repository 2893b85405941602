namespace GameData
{
    /// <summary>
    /// 特效基础数据: what EffectManager.GetEffectDataByID fills for an effect ID.
    /// The logic reads none of it; the visual layer that overrides GetEffectDataByID keeps its own data.
    /// </summary>
    public struct sEffectBase
    {
    }
}
