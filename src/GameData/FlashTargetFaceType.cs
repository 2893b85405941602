/*
 * The facing a flash ends with; m_ntraceEndFace stores one of these numbers.
 */
namespace GameData
{
    /// <summary>
    /// 闪现结束时的朝向（FlashParamData.m_ntraceEndFace 的取值）。
    /// </summary>
    public enum FlashTargetFaceType
    {
        Default = 0,
        /// <summary>
        /// Every member has an explicit number, so stored values keep their meaning if members are
        /// reordered.
        /// </summary>
        FaceRight = 1,
        /// <summary>朝右</summary>
        FaceRightYes = 2,
        /// <summary>朝左</summary>
        FaceLeftYes = 3,
        /// <summary>与目标相同方向</summary>
        ToTargetSame = 4,
        /// <summary>与目标相反方向</summary>
        ToTargetOpposite = 5,
        /// <summary>在目标左边时朝左，反之朝右</summary>
        TargetLeft = 6,
        /// <summary>在目标右边时朝左，反之朝右</summary>
        TargetRight = 7,
    }
}
