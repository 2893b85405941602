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
        /// <summary>
        /// The fight clock ran out, registered by LS2v2CopyOverCondition: the bare 219 of
        /// LSMatchFightTimer.
        /// </summary>
        STATE_MSG_TimeOver = (int)DgMsgID.TimeOver,
        STATE_MSG_CONTANTDROPED = 180005,
        STATE_MSG_EXITBATTLE,
        STATE_MSG_HIT,
        SetSkillPhaseIndex,
        UPDATE_CHARGEUI,
    }
}
