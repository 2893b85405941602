namespace BattleLogic
{
    /// <summary>Entity kinds as ints under the AI intentions' names (values of LSEntityKind).</summary>
    public static class CharacterKind
    {
        public const int Player = (int)LSEntityKind.LSEntityKind_ENTITY;
        public const int Monster = (int)LSEntityKind.LSEntityKind_MONSTER;
        /// <summary>Kinds no factory of this battle code builds; no entity matches them.</summary>
        public const int InteractiveMonster = 104;
        public const int Bomb = EntityType.Bomb;
    }
}
