/*
 * Carries the settings for playing one effect as a value: the effect id, auto activation and
 * delay, flow and follow target with offset, swap and facing flags, and the animation, state or
 * acting whose end clears it. A camera swirl rides along with them.
 */
namespace GameData
{
    /// <summary>
    /// 一次特效播放的参数（由动作模板的 ActEffect 或子弹寄生特效填写，交给表现层按引用播放）。
    /// </summary>
    public struct SEffectPlay
    {
        public string strEffectID;
        public bool bAutoActive;
        public float fDelayEffectTime;
        public FlowType flowType;
        public string strFollowObj;
        public LVector3 RelatePos;
        public bool bAutoSwap;
        public bool bFollow;
        public bool bSlowByAni;
        public string strAniName;
        public string strActingName;
        public bool bNeedClearWhileAniEnd;
        public bool bNeedClearWhileStateEnd;
        public bool bNeedClearWhileActingEnd;
        public bool bNeedFaceRight;
        public CameraSwirl m_cameraSwirl;

        /// <summary>
        /// 空参数：全部字段为默认值。
        /// </summary>
        public static SEffectPlay Clear
        {
            // Being a struct, the value is copied on each assignment, so one caller's edits never
            // reach another's copy.
            get { return new SEffectPlay(); }
        }
    }
}
