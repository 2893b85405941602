/*
 * Declares the effect handle the logic layer calls without depending on the renderer. Each member
 * is abstract, so each behaviour comes from the implementing player. Timing and speed take floats,
 * unlike the fixed-point logic values. The only shared state here is the OnDestory callback, which
 * the implementation invokes with the dying effect.
 */
namespace GameData
{
    /// <summary>
    /// 逻辑层持有的特效句柄；由表现层的特效播放器实现（AbstractVisual.EffectPlayer）。
    /// </summary>
    public abstract class LSEffect
    {
        /// <summary>特效销毁时由实现方调用，参数为被销毁的特效。</summary>
        public System.Action<LSEffect> OnDestory;

        public abstract void ResetTime();

        public abstract void DoSpeedScale(float fSpeedScale);

        public abstract void SetKeepTime(float fTime);

        public abstract void FaceRight(bool faceRight);

        /// <summary>立即从场景销毁，之后其他方法都无效。</summary>
        public abstract void DestroyImm();

        public abstract void SetEnable(bool bEnable);

        public abstract void SetPreEnabel(bool bEnable, bool startPart = false);

        public abstract void SetParent(object parentTran);

        public abstract void SetAutoStop(bool autoStop);

        public abstract void Stop();

        public abstract void SetUVProperty(float u, float v);

        public abstract void SetDir(string dir);

        public abstract void ReplayParticle();
    }
}
