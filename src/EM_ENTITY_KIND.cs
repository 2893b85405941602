namespace BattleLogic
{
    /// <summary>Entity kinds as ints under the AI follow/idle names (values of LSEntityKind).</summary>
    public static class EM_ENTITY_KIND
    {
        public const int EK_PLAYER = (int)LSEntityKind.LSEntityKind_ENTITY;
        /// <summary>A pet following its owner: the summon kind.</summary>
        public const int EK_PET = (int)LSEntityKind.LSEntityKind_SUMMON;
    }
}
