/*
 * Plain field holder for one warning effect: shape and size, show type, frame count, colour,
 * relative offset and a hide flag.
 */
namespace GameData
{
    /// <summary>
    /// 警示特效参数，由动作或子弹模板的 WarningEffect 换算而来（time 为帧数）。
    /// </summary>
    public class WarningEffectParam
    {
        public int nShape;
        public float radius;
        public float width;
        public float length;
        public int nShowType;
        /// <summary>显示帧数。</summary>
        public int time;
        public LColor color;
        public bool isDefaultColor;
        public LVector3 relatePos;
        public bool warningHideEffect;
    }
}
