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

    /// <summary>Hero and monster kinds under the behaviour tree's names (same values as LSEntityKind).</summary>
    public enum eLSEntityKind
    {
        Player = LSEntityKind.LSEntityKind_ENTITY,
        Monster = LSEntityKind.LSEntityKind_MONSTER,
    }
}
