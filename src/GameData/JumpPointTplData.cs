namespace GameData
{
    /// <summary>
    /// The template of a jump point: its area and the effect shown when it closes.
    /// </summary>
    public class JumpPointTplData : EntityTplData
    {
        public int nAreaX;
        public int nAreaY;
        public string strCloseEffID;

        public override void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            base.PreLoad(preLoad, envir, matchType, isWatchEntity);
            if (!string.IsNullOrEmpty(strCloseEffID))
                preLoad.AddPreLoadEffect(strCloseEffID);
        }
    }
}
