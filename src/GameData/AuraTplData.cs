namespace GameData
{
    /// <summary>
    /// The template of an aura entity: its main effect.
    /// </summary>
    public class AuraTplData : EntityTplData
    {
        public string strMainEffID;

        public override void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            base.PreLoad(preLoad, envir, matchType, isWatchEntity);
            if (!string.IsNullOrEmpty(strMainEffID))
                preLoad.AddPreLoadEffect(strMainEffID);
        }
    }
}
