namespace BattleLogic
{
    /// <summary>
    /// Messages LSPassiveSkillComp sends to the trigger conditions of passive skills (the ids the
    /// damage and state conditions register for).
    /// </summary>
    public enum eLSPassiveTriggerType
    {
        /// <summary>The owner was hit; the argument is the attacker.</summary>
        TRIGGER_TYPE_GET_HIT = 143,
        /// <summary>The owner's attack hit; the argument is the hit context.</summary>
        TRIGGER_TYPE_HIT_SUCCESS = 144,
    }
}
