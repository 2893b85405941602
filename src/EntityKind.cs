namespace BattleLogic
{
    /// <summary>Entity kinds as plain ints, for comparing with LSEntity.Kind (same values as LSEntityKind).</summary>
    public static class EntityKind
    {
        public const int XKEK_PLAYER = (int)LSEntityKind.LSEntityKind_ENTITY;
        public const int Pit = (int)LSEntityKind.LSEntityKind_PIT;
        public const int ERuder = (int)LSEntityKind.LSEntityKind_RUDER;
        public const int Commander = (int)LSEntityKind.LSEntityKind_COMMANDER;
        public const int DropItem = (int)LSEntityKind.LSEntityKind_DROPITEM;
        /// <summary>A skill entity (a model part a skill throws), the pooled Skill kind.</summary>
        public const int ModelPartSkill = (int)LSEntityKind.Skill;
    }
}
