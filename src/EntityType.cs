namespace BattleLogic
{
    /// <summary>Entity kinds as ints under the monster and npc behaviours' names (values of LSEntityKind).</summary>
    public static class EntityType
    {
        public const int Monster = (int)LSEntityKind.LSEntityKind_MONSTER;
        public const int Npc = (int)LSEntityKind.LSEntityKind_NPC;
        public const int Summon = (int)LSEntityKind.LSEntityKind_SUMMON;
        /// <summary>A bomb unit; no factory of this battle code builds one, so no entity matches it.</summary>
        public const int Bomb = 103;
    }
}
