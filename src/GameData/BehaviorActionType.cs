namespace GameData
{
    /// <summary>Which action list of an AI behaviour a skill is chosen from.</summary>
    public enum BehaviorActionType
    {
        Normal = 0,
        /// <summary>Main attacks (the behaviour's prime skills).</summary>
        PRIME = 1,
        /// <summary>Opportunity attacks (the behaviour's powerful skills).</summary>
        OPPO = 2,
        /// <summary>Skills used while resting between attacks.</summary>
        REST = 3,
        /// <summary>
        /// The attack the intention states prepare before they test the opportunity range
        /// (LSAISystem.PrepareAttack stores it as m_OppoSkillID): the opportunity list.
        /// </summary>
        ATTACK = OPPO,
        AIAction = OPPO,
    }
}
