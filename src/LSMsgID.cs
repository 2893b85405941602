namespace BattleLogic
{
    /// <summary>
    /// Ids of the lockstep logic's own messages (revive, landing, fight records, scoring),
    /// registered and sent on the message pipes. Numbers from 20000, apart from DgMsgID.
    /// </summary>
    public enum LSMsgID
    {
        LS_AttackerHitComboIncress = 20000,
        /// <summary>
        /// An entity was hit (target, attack owner), registered by LSMatchFightRecord: the bare 163.
        /// </summary>
        LS_BeAttackedFrame = (int)DgMsgID.DG_SEED_BE_HIT,
        LS_EntityAddBlueEnergy = 20002,
        LS_EntityAddEnergy,
        LS_EntityCollectEnergy,
        LS_EntityCostBlueEnergy,
        LS_EntityCostEnergy,
        LS_EntityParrySuccess,
        LS_EntitySwitchBrother,
        LS_EntityUseSkill,
        LS_FightStart,
        /// <summary>
        /// A spawned entity entered (entity): LSCopy.cs:44 registers the bare 166 to feed survive groups,
        /// LSMatchFightRecord this name; no sender yet (the spawner).
        /// </summary>
        LS_MonsterBirthed = 166,
        LS_OnFightOver = 20012,
        LS_OnGetHitData,
        /// <summary>
        /// A monster died (monster, killer, DeadType), registered by LSMatchFightRecord: the bare 165.
        /// </summary>
        LS_OnMonsterDead24 = (int)DgMsgID.LSMonsterDead,
        LS_OnPlayerEntityDead = 20015,
        /// <summary>
        /// A scene became active (scene id): LSScene.cs:121 sends the bare 152, LSMatchFightRecord
        /// registers it by this name.
        /// </summary>
        LS_StageActive = 152,
        /// <summary>
        /// A scene is torn down (scene id): LSCopy.cs:122 sends the bare 153, LSMatchFightRecord registers
        /// it by this name.
        /// </summary>
        LS_StageDestroy = 153,
        /// <summary>
        /// The entity landed from a jump down (LSEntityState_JumpDown): the landing LSTransform sends as
        /// MsgID.MSG_COLLIDE_GROUND.
        /// </summary>
        MsgEnterOnGround = MsgID.MSG_COLLIDE_GROUND,
        MsgReviveFailure = 20019,
        MsgReviveStart,
        MsgReviveSuccess,
        MsgRoleReduceHp,
        /// <summary>
        /// A monster died (monster, killer, DeadType), registered by LSGameScoreManager for the kill score:
        /// the bare 165.
        /// </summary>
        OnEntityDied = (int)DgMsgID.LSMonsterDead,
        OnHitSuccess = 20024,
    }

    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 146000, apart from the other message id sets.
    /// </summary>
    public static class lsMsgID
    {
        /// <summary>
        /// A logic command for the command manager (LogicCommand): LSTSportsSceneLogic.cs:212 and
        /// LSTSportsScene_Normal.cs:38 send the bare 264, LSCommandManager registers it by this name; the
        /// other senders' names share this value.
        /// </summary>
        public const int GameOverCommand = 264;
    }
}
