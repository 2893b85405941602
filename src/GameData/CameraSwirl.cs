/*
 * Groups a camera swirl's type, radius, time and position into one struct.
 */
namespace GameData
{
    /// <summary>
    /// 特效附带的镜头旋涡参数。值类型：SEffectPlay.Clear 给出的空参数可直接赋字段。
    /// </summary>
    public struct CameraSwirl
    {
        public int nCameraSwirlType;
        public float fCameraSwirlRadius;
        public float fCameraSwirlTime;
        public LVector3 vec3CameraSwirlPos;
    }
}
