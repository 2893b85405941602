namespace GameData
{
    /// <summary>
    /// 特效创建参数: how EffectManager.ActiveEffect places a new effect.
    /// Start from <see cref="Clear"/> and set the fields needed.
    /// </summary>
    public struct sEffectInit
    {
        /// <summary>
        /// Position of the effect in the 3D world.
        /// </summary>
        public LVector3 vecPos;

        /// <summary>
        /// Whether the effect follows <see cref="transFollowTarg"/>.
        /// </summary>
        public bool bFollow;

        /// <summary>
        /// Engine transform to follow (the entity visual's MainTrans), or null.
        /// </summary>
        public object transFollowTarg;

        /// <summary>
        /// Facing of the effect; right unless set otherwise.
        /// </summary>
        public bool bFaceRight;

        /// <summary>
        /// Cleared parameters: origin, not following, facing right.
        /// </summary>
        public static sEffectInit Clear
        {
            get
            {
                sEffectInit init = default(sEffectInit);
                init.bFaceRight = true;
                return init;
            }
        }
    }
}
