namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 134000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityEventMsgType
    {
        /// <summary>
        /// The charge stage of a storage skill changed (stage): LSChargeSkillUnitSystem sends it to the
        /// skill logic as EnumLSEntityState.SetSkillPhaseIndex.
        /// </summary>
        public const int ELM_EntityChargeStageChange = (int)EnumLSEntityState.SetSkillPhaseIndex;
        /// <summary>
        /// The entity was hit while in a skill: LSDamageJusticer.cs:1165 sends it to the skill logic as
        /// LSEntityMessage.CMD_STATE_SKL_BEHIT.
        /// </summary>
        public const int ELM_BeAttack = LSEntityMessage.CMD_STATE_SKL_BEHIT;
        /// <summary>
        /// A summon died (its dead event, buff to remove): LSMonsterBehavior.cs:253 sends it to the owner's
        /// skill logic as DgMsgID.OnCommand_ChangeBuffStatus.
        /// </summary>
        public const int ELM_FunctionSummonedDead = (int)DgMsgID.OnCommand_ChangeBuffStatus;
        /// <summary>
        /// The jump attack landed (LSSkillLogicJumpAttack): the landing LSTransform sends to the skill
        /// logic as MsgID.MSG_COLLIDE_GROUND.
        /// </summary>
        public const int ELM_OnGround = MsgID.MSG_COLLIDE_GROUND;
    }
}
