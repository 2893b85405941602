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
        /// <summary>
        /// A hero died (hero, killer), registered by LS2v2CopyOverCondition: LSPlayerBehavior.cs:153 sends
        /// it as DgMsgID.LSHeroDead.
        /// </summary>
        STATE_MSG_PLAYERDEAD = (int)DgMsgID.LSHeroDead,
        /// <summary>
        /// The fight clock ran out, registered by LS2v2CopyOverCondition: the bare 219 of
        /// LSMatchFightTimer.
        /// </summary>
        STATE_MSG_TimeOver = (int)DgMsgID.TimeOver,
        /// <summary>
        /// A player's connection dropped (the hero), registered by LS2v2CopyOverCondition as
        /// LSPvpCopyOverCondition registers DgMsgID.ContantDroped; the sender is the client or server.
        /// </summary>
        STATE_MSG_CONTANTDROPED = (int)DgMsgID.ContantDroped,
        /// <summary>
        /// A player left the battle (player id), registered by LS2v2CopyOverCondition as
        /// LSPvpCopyOverCondition registers DgMsgID.AddOverCondition; the sender is the client or server.
        /// </summary>
        STATE_MSG_EXITBATTLE = (int)DgMsgID.AddOverCondition,
        STATE_MSG_HIT = 180007,
        SetSkillPhaseIndex,
        UPDATE_CHARGEUI,
    }
}
