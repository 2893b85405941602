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
        /// <summary>
        /// The skill's attack hit (LSHitContext): LSDamageJusticer.cs:1178 sends it to the attack owner's
        /// skill logic as LSEntityMessage.CMD_HIT_SUCCESS.
        /// </summary>
        SkillForceHit = LSEntityMessage.CMD_HIT_SUCCESS,
        /// <summary>
        /// The entity was hit while in a skill: LSDamageJusticer.cs:1165 sends it to the skill logic as
        /// LSEntityMessage.CMD_STATE_SKL_BEHIT.
        /// </summary>
        SkillLogicBeAttack = LSEntityMessage.CMD_STATE_SKL_BEHIT,
        /// <summary>
        /// A summon died (its dead event, buff to remove): LSMonsterBehavior.cs:253 sends it to the owner's
        /// skill logic as DgMsgID.OnCommand_ChangeBuffStatus.
        /// </summary>
        SkillSummonedDead = (int)DgMsgID.OnCommand_ChangeBuffStatus,
        STATE_MSG_PLAYERDEAD = 180003,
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
