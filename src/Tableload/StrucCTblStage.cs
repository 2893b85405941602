namespace Tableload
{
    /// <summary>
    /// One row of the Stage table.
    /// </summary>
    public class StrucCTblStage
    {
    }
}
