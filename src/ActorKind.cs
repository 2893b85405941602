namespace BattleLogic
{
    /// <summary>Entity kinds as ints under the damage code's names (values of LSEntityKind).</summary>
    public static class ActorKind
    {
        /// <summary>A player's hero (buddy).</summary>
        public const int ACTOR_BUDDY = (int)LSEntityKind.LSEntityKind_ENTITY;
        public const int ACTOR_PIT = (int)LSEntityKind.LSEntityKind_PIT;
    }
}
