namespace GameData
{
    /// <summary>
    /// The template of a dropped item: how it falls, bounces, rotates and flies to the picker, and its effects and sounds.
    /// </summary>
    public class DropedTplData : EntityTplData
    {
        public bool bHasDropRotate;
        public int downSpeedMax;
        public int downSpeedMin;
        public int dropRotateCircleTimes;
        public int dropRotateFrame;
        public LVector3 dropRotateVec;
        public int flyDistance;
        public int flySpeed;
        public bool flyToSelf;
        public int nGravity;
        public int nPickUpArea;
        public int nUpspringCount;
        public bool showPickUpTip;
        public string strDropEffID;
        public string strDropSoundID;
        public string strMainEffID;
        public string strPickEffID;
        public string strPickSoundID;
        public string strUseEffID;
        public bool toGroundDissolve;
        public LSVector vecScale;

        public override void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            base.PreLoad(preLoad, envir, matchType, isWatchEntity);
            if (!string.IsNullOrEmpty(strMainEffID))
                preLoad.AddPreLoadEffect(strMainEffID);
            if (!string.IsNullOrEmpty(strDropEffID))
                preLoad.AddPreLoadEffect(strDropEffID);
            if (!string.IsNullOrEmpty(strPickEffID))
                preLoad.AddPreLoadEffect(strPickEffID);
            if (!string.IsNullOrEmpty(strUseEffID))
                preLoad.AddPreLoadEffect(strUseEffID);
            if (!string.IsNullOrEmpty(strDropSoundID))
                preLoad.AddPreLoadAudio(strDropSoundID);
            if (!string.IsNullOrEmpty(strPickSoundID))
                preLoad.AddPreLoadAudio(strPickSoundID);
        }
    }
}
