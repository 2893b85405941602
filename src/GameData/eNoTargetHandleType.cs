/*
 * Each handling has two names with equal values, so a switch may list only one of each pair,
 * because duplicate case values do not compile.
 */
namespace GameData
{
    /// <summary>
    /// 追踪子弹没有目标时的处理（MissileParamData.m_emNoTargetHandleType）。
    /// 子弹与发射器用两套名字读同一字段，同值即同一种处理。
    /// </summary>
    public enum eNoTargetHandleType
    {
        /// <summary>销毁</summary>
        Destory = 0,
        /// <summary>只保留 x 方向速度直线飞行</summary>
        Normal = 1,
        /// <summary>不处理</summary>
        Pass = 2,
        /// <summary>在锁定范围内重新找目标</summary>
        Trace_LockArea = 3,

        /// <summary>
        /// The aliases are defined by reference, so they keep following the first names.
        /// </summary>
        eNoTarget_Destroy = Destory,
        eNoTarget_Linear = Normal,
        eNoTarget_Idle = Pass,
        eNoTarget_SearchTarget = Trace_LockArea,
    }
}
