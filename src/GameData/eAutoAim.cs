/*
 * NoAim is 0, so an unset int field reads as no aim.
 */
namespace GameData
{
    /// <summary>
    /// 子弹的自动瞄准方式（表里存为 int）。
    /// </summary>
    public enum eAutoAim
    {
        NoAim = 0,
        AimAndRotase = 1,
        AimAndNoRotase = 2,
        StretchEffect = 3,
    }
}
