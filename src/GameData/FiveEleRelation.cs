namespace GameData
{
    /// <summary>
    /// Restraint (相克) between an attacking and a defending element.
    /// </summary>
    public enum FiveEleRelation
    {
        /// <summary>Neither restrains the other.</summary>
        NORMAL = 0,
        /// <summary>The defender is restrained by the attacker.</summary>
        IS_BY_RESTRAINED = 1,
        /// <summary>The defender restrains the attacker.</summary>
        RESTRAIN = 2,
    }
}
