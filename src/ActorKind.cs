namespace BattleLogic
{
    /// <summary>Entity kinds as ints under the damage code's names (values of LSEntityKind).</summary>
    public static class ActorKind
    {
        /// <summary>A player's hero (buddy).</summary>
        public const int ACTOR_BUDDY = (int)LSEntityKind.LSEntityKind_ENTITY;
        /// <summary>
        /// A breakable item (organ): the damage code reads its template as a BrokenTplData (bCanBeHit) and
        /// deals it 1 a hit, its life being nBrokenCount.
        /// </summary>
        public const int ACTOR_PIT = (int)LSEntityKind.LSEntityKind_BROKEN;
    }
}
