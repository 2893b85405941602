namespace BehaviourData
{
    /// <summary>
    /// AI intention states by behaviour name, with the LSAI_State ids of the states that register
    /// them.
    /// </summary>
    public enum LSAI_IState
    {
        Idle = (int)GameData.LSAI_State.LSAI_IDLE,
        Detour = (int)GameData.LSAI_State.LSAI_DETOUR,
        DetourBehind = (int)GameData.LSAI_State.LSAI_DETOUR,
        BackAway = (int)GameData.LSAI_State.LSAI_ESCAPE_ATTACK,
        /// <summary>The strike a charge ends in (Charge hands it the skill): the charge strike.</summary>
        OppoCharge = (int)GameData.LSAI_State.LSAI_CHARGECANCEL_STRIKE,
        OppoAttack = (int)GameData.LSAI_State.LSAI_OPPORTUNITY_STRIKE,
        /// <summary>Walking to the best attack position of the prepared skill: the charge.</summary>
        GetInPosition = (int)GameData.LSAI_State.LSAI_CHARGE_ATTACK,
        /// <summary>Striking from where the approach ended (no skill handed over): the opportunity strike.</summary>
        CombatInPosition = (int)GameData.LSAI_State.LSAI_OPPORTUNITY_STRIKE,
        PrepareAssault = (int)GameData.LSAI_State.PrepareAssault,
        Assault = (int)GameData.LSAI_State.LSAI_ASSAULT,
        Provoke = (int)GameData.LSAI_State.LSAI_PROVOKE,
        PlayerDestroys = (int)GameData.LSAI_State.LSAI_PLAYER_DESTROYS,
    }
}
