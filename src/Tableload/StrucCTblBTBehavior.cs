namespace Tableload
{
    /// <summary>
    /// One row of the BTBehavior table.
    /// </summary>
    public class StrucCTblBTBehavior
    {
    }
}
