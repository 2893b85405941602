/*
 * Two ways to pick the height of a flash's landing point.
 */
namespace GameData
{
    /// <summary>
    /// 闪现落点高度的参照方式。
    /// </summary>
    public enum FlashRelatePosYType
    {
        Default = 0,
        SetToTarget,
    }
}
