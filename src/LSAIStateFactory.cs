using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Builds the AI intention state for an LSAI_State, carrying that id as its StateID.
    /// </summary>
    class LSAIStateFactory
    {
        /// <summary>
        /// Ids without an intention class of their own (patrol, return, standby, wander, guard,
        /// dead, wait-for-trigger) get a plain LSAIState under their id,
        /// so the owning state can still register and enter them.
        /// </summary>
        public static LSState CreateState(LSGame game, LSAI_State type, LSState parent)
        {
            int id = (int)type;
            switch (type)
            {
                case LSAI_State.LSAI_IDLE:
                    return new LSAIIntention_Idle(game, id, parent);
                case LSAI_State.LSAI_GOTO_NEXT:
                    return new LSAIIntention_GotoNext(game, id, parent);
                case LSAI_State.LSAI_GOTO_PART:
                    return new LSAIIntention_GotoPart(game, id, parent);
                case LSAI_State.LSAI_ENGAGE:
                    return new LSAIIntention_Engage(game, id, parent);
                case LSAI_State.LSAI_PARRY:
                    return new LSAIIntention_Parry(game, id, parent);
                case LSAI_State.LSAI_SLEEP:
                    return new LSAIIntention_Sleep(game, id, parent);
                case LSAI_State.LSAI_ASSAULT:
                    return new LSAIIntention_Assault(game, id, parent);
                case LSAI_State.LSAI_ATTACK:
                    // Casts the skill it is given.
                    return new LSAIIntention_BaseStrike(game, id, parent);
                case LSAI_State.LSAI_BEHAVIOR:
                    // The intention-level strike (Detour, Escape hand it the skill): one skill,
                    // then a new target and Engage again, as the opportunity strike does.
                    return new LSAIIntention_OpportunityStrike(game, id, parent);
                case LSAI_State.LSAI_APPROACH:
                    return new LSAIIntention_Approach(game, id, parent);
                case LSAI_State.LSAI_CHARGE_ATTACK:
                    return new LSAIIntention_Charge(game, id, parent);
                case LSAI_State.LSAI_ESCAPE_ATTACK:
                    return new LSAIIntention_Escape(game, id, parent);
                case LSAI_State.LSAI_OPPORTUNITY_STRIKE:
                    return new LSAIIntention_OpportunityStrike(game, id, parent);
                case LSAI_State.LSAI_DETOUR:
                    return new LSAIIntention_Detour(game, id, parent);
                case LSAI_State.LSAI_FOLLOW:
                    return new LSAIIntention_Follow(game, id, parent);
                case LSAI_State.LSAI_CHARGECANCEL_STRIKE:
                    return new LSAIIntention_ChargeStrike(game, id, parent);
                case LSAI_State.LSAI_OPENING_ACTION_STRIKE:
                    // The opening action is the AI system's combo.
                    return new LSAIIntention_ComboStrike(game, id, parent);
                case LSAI_State.LSAI_PROVOKE:
                    return new LSAIIntention_Provoke(game, id, parent);
                case LSAI_State.LSAI_PLAYER_DESTROYS:
                    return new LSAIIntention_PlayerDestroys(game, id, parent);
                // The assault's steps (LSAIIntention_Assault registers them).
                case LSAI_State.PrepareAssault:
                    return new LSAIIntention_PrepareAssault(game, id, parent);
                case LSAI_State.OppoAssault:
                    return new LSAIIntention_OppoAssault(game, id, parent);
                case LSAI_State.OppoAssault_Dash:
                    return new LSAIIntention_OppoAssault_Dash(game, id, parent);
                case LSAI_State.BackAttack:
                    return new LSAIIntention_BackAttack(game, id, parent);
                default:
                    return new LSAIState(game, id, parent);
            }
        }
    }
}
