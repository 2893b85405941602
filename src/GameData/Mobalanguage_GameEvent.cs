namespace GameData
{
    /// <summary>Tip shown for a MOBA game event: text format, voice and how long it shows (seconds).</summary>
    public class Mobalanguage_GameEvent
    {
        public string eventType;
        public string desc;
        public string voice;
        public float lastTime;
    }
}
