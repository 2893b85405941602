namespace GameData
{
    /// <summary>
    /// An entry of a hero's passive skill ability list; the battle only keeps and copies the list.
    /// </summary>
    public class DouIntUnit
    {
    }
}
