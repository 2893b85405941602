/*
 * Two ways to place a flash's landing point on the ground plane.
 */
namespace GameData
{
    /// <summary>
    /// 闪现落点在水平面上的参照方式。
    /// </summary>
    public enum FlashRelatePosXZType
    {
        Default = 0,
        DirRlativel,
    }
}
