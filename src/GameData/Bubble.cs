namespace GameData
{
    /// <summary>A speech bubble shown over an actor.</summary>
    public class Bubble
    {
        public int nBubbleID;
        public string strContent;
    }
}
