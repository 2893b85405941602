namespace GameData
{
    /// <summary>
    /// The template of a commander (a unit a skill calls in); preloaded like other entity templates.
    /// </summary>
    public class CommanderTplData : EntityTplData
    {
    }
}
