namespace GameData
{
    /// <summary>A scenario dialog line shown by the classic dialog UI.</summary>
    public class ScenarioDialog
    {
        public int nDialogID;
        public string strSpeakerName;
        public string strContent;
    }
}
