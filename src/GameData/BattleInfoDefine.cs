namespace GameData
{
    /// <summary>
    /// Camp rules: entities of the same camp are allies, all other camps are enemies.
    /// (Temporary camps are handled by the callers.)
    /// </summary>
    public static class BattleInfoDefine
    {
        public static eCampRelationship GetCampRelationShip(eCampKind self, eCampKind other)
        {
            return self == other ? eCampRelationship.CampSelf : eCampRelationship.CampEnemy;
        }

        public static bool IsAllyCamp(eCampKind a, eCampKind b)
        {
            return a == b;
        }

        /// <summary>True when an entity of camp a may hurt one of camp b.</summary>
        public static bool CanHitByCamp(eCampKind a, eCampKind b)
        {
            return a != b;
        }
    }
}
