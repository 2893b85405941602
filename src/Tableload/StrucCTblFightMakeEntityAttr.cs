namespace Tableload
{
    /// <summary>
    /// One row of the FightMakeEntityAttr table.
    /// </summary>
    public class StrucCTblFightMakeEntityAttr
    {
    }
}
