namespace Tableload
{
    /// <summary>
    /// One row of the PassiveSkill table.
    /// </summary>
    public class StrucCTblPassiveSkill
    {
    }
}
