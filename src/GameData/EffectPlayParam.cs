using GFramework;

namespace GameData
{
    /// <summary>
    /// 交给表现层 PlayEffect 的特效参数；播放后随特效保存，用于按动画/动作结束清除特效。
    /// </summary>
    public class EffectPlayParam : ISnapshotData
    {
        public string strEffectID;
        public bool bFollow;
        public string strFollowObj;
        public FollowType flowType;
        public LVector3 RelatePos;
        /// <summary>延迟播放的秒数。</summary>
        public float fTempDelayTime;
        public bool bSlowByAni;
        public string strAniName;
        public string strActingName;
        public bool bNeedClearWhileAniEnd;
        public bool bNeedClearWhileActingEnd;

        public EffectPlayParam()
        {
        }

        /// <summary>
        /// 由动作特效参数生成；延迟取 fDelayEffectTime。
        /// </summary>
        public EffectPlayParam(SEffectPlay effectPlay)
        {
            strEffectID = effectPlay.strEffectID;
            bFollow = effectPlay.bFollow;
            strFollowObj = effectPlay.strFollowObj;
            flowType = (FollowType)effectPlay.flowType;
            RelatePos = effectPlay.RelatePos;
            fTempDelayTime = effectPlay.fDelayEffectTime;
            bSlowByAni = effectPlay.bSlowByAni;
            strAniName = effectPlay.strAniName;
            strActingName = effectPlay.strActingName;
            bNeedClearWhileAniEnd = effectPlay.bNeedClearWhileAniEnd;
            bNeedClearWhileActingEnd = effectPlay.bNeedClearWhileActingEnd;
        }

        public virtual void Overwrite(EffectPlayParam other)
        {
            if (BattleLogic.OverwriteManager.HasOverwrite(this))
                return;

            this.strEffectID = other.strEffectID;
            this.bFollow = other.bFollow;
            this.strFollowObj = other.strFollowObj;
            this.flowType = other.flowType;
            this.RelatePos = other.RelatePos;
            this.fTempDelayTime = other.fTempDelayTime;
            this.bSlowByAni = other.bSlowByAni;
            this.strAniName = other.strAniName;
            this.strActingName = other.strActingName;
            this.bNeedClearWhileAniEnd = other.bNeedClearWhileAniEnd;
            this.bNeedClearWhileActingEnd = other.bNeedClearWhileActingEnd;

            Overwrite_Custom(other);
        }
    }
}
