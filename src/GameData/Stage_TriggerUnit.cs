namespace GameData
{
    /// <summary>
    /// TODO
    /// </summary>
    public class Stage_TriggerUnit
    {
    }
}
