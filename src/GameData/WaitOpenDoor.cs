namespace GameData
{
    /// <summary>
    /// A door waiting to open: the door and the frames left.
    /// </summary>
    public class WaitOpenDoor
    {
        public int doorId;
        public int waitTimeFrame;
    }
}
