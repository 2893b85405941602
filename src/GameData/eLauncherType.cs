/*
 * Members count up from 1 to 5, so an unset field reads as the unnamed 0.
 */
namespace GameData
{
    /// <summary>
    /// 发射器的发射方式；0 为普通发射（停在 Idle）。
    /// </summary>
    public enum eLauncherType
    {
        eLauncherType_Bounding = 1,
        eLauncherType_PhysicalMove,
        eLauncherType_Elastic,
        eLauncherType_LaunchSearchTargetMissile,
        eLauncherType_AutoAim,
    }
}
