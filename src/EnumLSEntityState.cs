namespace BattleLogic
{
    /// <summary>
    /// Ids that states register and send on their message pipes (hits, deaths, time over, charge
    /// UI, skill phase), numbers from 180000 apart from the other message id sets; Idle is the
    /// state id of LSEntityStateType.Idle, for moving to that state.
    /// </summary>
    public enum EnumLSEntityState
    {
        Idle = GameData.LSEntityStateType.Idle,
        SkillForceHit = 180000,
        SkillLogicBeAttack,
        SkillSummonedDead,
        STATE_MSG_PLAYERDEAD,
        STATE_MSG_TimeOver,
        STATE_MSG_CONTANTDROPED,
        STATE_MSG_EXITBATTLE,
        STATE_MSG_HIT,
        SetSkillPhaseIndex,
        UPDATE_CHARGEUI,
    }
}
