namespace GameData
{
    /// <summary>
    /// Ids of the AI intention states, the keys under which LSAIStateFactory states are registered.
    /// </summary>
    public enum LSAI_State
    {
        LSAI_IDLE = 0,
        LSAI_GOTO_NEXT,
        LSAI_GOTO_PART,
        LSAI_ENGAGE,
        LSAI_WAIT_FOR_TRIGGER,
        LSAI_BEHAVIOR,
        LSAI_PATROL,
        LSAI_RETURN,
        LSAI_STANDBY,
        LSAI_WANDER,
        LSAI_GUARD,
        LSAI_DEAD,
        LSAI_PARRY,
        LSAI_SLEEP,
        LSAI_ATTACK,
        LSAI_CHARGE_ATTACK,
        LSAI_ESCAPE_ATTACK,
        LSAI_APPROACH,
        LSAI_OPPORTUNITY_STRIKE,
        LSAI_DETOUR,
        LSAI_FOLLOW,
        LSAI_CHARGECANCEL_STRIKE,
        LSAI_OPENING_ACTION_STRIKE,
        BackAttack,
        PrepareAssault,
        OppoAssault,
        OppoAssault_Dash,
        /// <summary>The assault a combo strike ends in (LSAIIntention_Assault, a sub-state of Engage).</summary>
        LSAI_ASSAULT,

        /// <summary>
        /// The attack state Engage enters; the same state as LSAI_ATTACK.
        /// </summary>
        LSAI_Engage_Attack = LSAI_ATTACK,

        /// <summary>The taunt an approach ends in (LSAIIntention_Provoke, a sub-state of Engage).</summary>
        LSAI_PROVOKE = 1200,
        /// <summary>A player's AI destroying the bomb it targets (LSAIIntention_PlayerDestroys, an intention state).</summary>
        LSAI_PLAYER_DESTROYS = 1202,
    }
}
