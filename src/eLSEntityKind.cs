namespace BattleLogic
{
    /// <summary>Hero and monster kinds under the behaviour tree's names (same values as LSEntityKind).</summary>
    public enum eLSEntityKind
    {
        Player = LSEntityKind.LSEntityKind_ENTITY,
        Monster = LSEntityKind.LSEntityKind_MONSTER,
    }
}
