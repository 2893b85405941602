namespace GameData
{
    /// <summary>
    /// The template of a breakable object: how many hits break it, its block and trigger areas and its sounds.
    /// </summary>
    public class BrokenTplData : EntityTplData
    {
        public bool bBrokenDeadFlashing;
        public bool bCanBeHit;
        public int nBlockAreaX;
        public int nBlockAreaY;
        public int nBrokenCount;
        public int nHurtedSkillId;
        public int nTriggerAreaX;
        public int nTriggerAreaY;
        public string strBrokenSound;
        public string strHurtedSound;

        public override void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            base.PreLoad(preLoad, envir, matchType, isWatchEntity);
            if (!string.IsNullOrEmpty(strHurtedSound))
                preLoad.AddPreLoadAudio(strHurtedSound);
            if (!string.IsNullOrEmpty(strBrokenSound))
                preLoad.AddPreLoadAudio(strBrokenSound);
        }
    }
}
