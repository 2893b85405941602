namespace BattleLogic
{
    /// <summary>
    /// Mecha kinds the model code mirrors differently. No factory of this battle code builds
    /// them, so their values lie outside LSEntityKind and no entity matches them.
    /// </summary>
    public enum ELSEntityKind
    {
        Mecha = 100,
        MechaSoldier = 101,
    }
}
