namespace BehaviourData
{
    /// <summary>
    /// AI intention states by behaviour name; the ones the intention states register carry their
    /// LSAI_State ids, the others (Provoke, Assault, PlayerDestroys) have ids no state registers.
    /// </summary>
    public enum LSAI_IState
    {
        Idle = (int)GameData.LSAI_State.LSAI_IDLE,
        Detour = (int)GameData.LSAI_State.LSAI_DETOUR,
        DetourBehind = (int)GameData.LSAI_State.LSAI_DETOUR,
        BackAway = (int)GameData.LSAI_State.LSAI_ESCAPE_ATTACK,
        OppoCharge = (int)GameData.LSAI_State.LSAI_CHARGE_ATTACK,
        OppoAttack = (int)GameData.LSAI_State.LSAI_OPPORTUNITY_STRIKE,
        GetInPosition = (int)GameData.LSAI_State.LSAI_APPROACH,
        CombatInPosition = (int)GameData.LSAI_State.LSAI_ATTACK,
        PrepareAssault = (int)GameData.LSAI_State.PrepareAssault,
        Provoke = 1200,
        Assault,
        PlayerDestroys,
    }
}
