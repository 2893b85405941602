/*
 * Values after NoTrace follow declaration order: NearFirst is 1 and RightPositionNum is 16,
 * because the alias takes no new number.
 */
namespace GameData
{
    /// <summary>
    /// 子弹/闪现的追踪方式。TRACE_XPL_FIRSTKEY_BASE 是表里的首值，与 NoTrace 相同。
    /// </summary>
    public enum eTraceType
    {
        NoTrace = 0,
        TRACE_XPL_FIRSTKEY_BASE = NoTrace,
        /// <summary>
        /// Its value is the alias above plus one, so moving the alias would renumber the members
        /// after it.
        /// </summary>
        NearFirst,
        FarFirst,
        HpLowFirst,
        Random,
        DefaultNearFirst,
        SkillTarget,
        PARENT,
        Facing,
        ForceMoveCustomDirection,
        JoystickDirection,
        AllFoeCenter,
        AllFoeCenterAndStopInFrontOfTarget,
        LockAreaFoeCenter,
        HomingMissileCenter,
        ToCanHomingMissile,
        RightPositionNum,
    }
}
