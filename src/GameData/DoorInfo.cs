namespace GameData
{
    /// <summary>
    /// TODO
    /// </summary>
    public class DoorInfo
    {
    }
}
