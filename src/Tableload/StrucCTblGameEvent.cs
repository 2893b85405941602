namespace Tableload
{
    /// <summary>
    /// One row of the GameEvent table.
    /// </summary>
    public class StrucCTblGameEvent
    {
    }
}
