namespace GameData
{
    /// <summary>
    /// 吸附力场的形状（表里存为 int）。
    /// </summary>
    public enum eAdsorbShape
    {
        eAdsorb_shape_0 = 0,
        eAdsorb_shape_1 = 1,
    }
}
