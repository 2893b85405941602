namespace BattleLogic
{
    /// <summary>
    /// Ids of the lockstep logic's own messages (revive, landing, fight records, scoring),
    /// registered and sent on the message pipes. Numbers from 20000, apart from DgMsgID.
    /// </summary>
    public enum LSMsgID
    {
        LS_AttackerHitComboIncress = 20000,
        LS_BeAttackedFrame,
        LS_EntityAddBlueEnergy,
        LS_EntityAddEnergy,
        LS_EntityCollectEnergy,
        LS_EntityCostBlueEnergy,
        LS_EntityCostEnergy,
        LS_EntityParrySuccess,
        LS_EntitySwitchBrother,
        LS_EntityUseSkill,
        LS_FightStart,
        LS_MonsterBirthed,
        LS_OnFightOver,
        LS_OnGetHitData,
        LS_OnMonsterDead24,
        LS_OnPlayerEntityDead,
        LS_StageActive,
        LS_StageDestroy,
        MsgEnterOnGround,
        MsgReviveFailure,
        MsgReviveStart,
        MsgReviveSuccess,
        MsgRoleReduceHp,
        OnEntityDied,
        OnHitSuccess,
    }

    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 146000, apart from the other message id sets.
    /// </summary>
    public static class lsMsgID
    {
        public const int GameOverCommand = 146000;
    }
}
