namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Each is the id its sender uses: the charge stage change is the skill phase index
    /// LSChargeSkillUnitSystem sends, a hit in a skill state is the CMD_STATE_SKL_BEHIT the damage
    /// justicer sends, a summon's death is the OnCommand_ChangeBuffStatus its behaviour sends to the
    /// owner, and landing is the MSG_COLLIDE_GROUND the transform sends to the skill logic.
    /// </summary>
    public static class LSEntityEventMsgType
    {
        public const int ELM_EntityChargeStageChange = (int)EnumLSEntityState.SetSkillPhaseIndex;
        public const int ELM_BeAttack = LSEntityMessage.CMD_STATE_SKL_BEHIT;
        public const int ELM_FunctionSummonedDead = (int)DgMsgID.OnCommand_ChangeBuffStatus;
        public const int ELM_OnGround = MsgID.MSG_COLLIDE_GROUND;
    }
}
