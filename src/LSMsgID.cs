namespace BattleLogic
{
    /// <summary>
    /// Ids of the lockstep logic's own messages (revive, landing, fight records, scoring),
    /// registered and sent on the message pipes. Numbers from 20000, apart from DgMsgID.
    /// </summary>
    public enum LSMsgID
    {
        /// <summary>
        /// A hit added to its player's combo (player guid, LSHitContext): LSDamageJusticer.cs:815 sends it
        /// as DgMsgID.DG_COMBO_ADD.
        /// </summary>
        LS_AttackerHitComboIncress = (int)DgMsgID.DG_COMBO_ADD,
        /// <summary>
        /// An entity was hit (target, attack owner), registered by LSMatchFightRecord: the bare 163.
        /// </summary>
        LS_BeAttackedFrame = (int)DgMsgID.DG_SEED_BE_HIT,
        /// <summary>
        /// A hero's team energy rose (hero, amount): LSAttribute.cs:2819 sends it as
        /// DgGameMsg.GameMsg_MpAdd.
        /// </summary>
        LS_EntityAddBlueEnergy = DgGameMsg.GameMsg_MpAdd,
        /// <summary>
        /// A hero gained energy (hero, amount): LSComboCollectEnergyComp.cs:609 sends it as
        /// HitEvent.PLAYER_CHANGE_ENERGY.
        /// </summary>
        LS_EntityAddEnergy = HitEvent.PLAYER_CHANGE_ENERGY,
        LS_EntityCollectEnergy = 20004,
        /// <summary>
        /// A hero's team energy fell (hero, amount): LSAttribute.cs:2823 sends it as
        /// DgGameMsg.GameMsg_MpMinus.
        /// </summary>
        LS_EntityCostBlueEnergy = DgGameMsg.GameMsg_MpMinus,
        /// <summary>
        /// A hero spent energy on a skill (hero, amount): LSComboCollectEnergyComp.cs:630 sends it as
        /// HitEvent.PLAYER_SKILL_NORMAL_USE.
        /// </summary>
        LS_EntityCostEnergy = HitEvent.PLAYER_SKILL_NORMAL_USE,
        LS_EntityParrySuccess = 20007,
        /// <summary>
        /// The player switched to another hero (the new hero): LSSwitchBrother.cs:454/814 send it to the
        /// world as EntityMsg.SwitchEntity.
        /// </summary>
        LS_EntitySwitchBrother = EntityMsg.SwitchEntity,
        /// <summary>
        /// An entity used a skill (entity, skill id): LSSkillLogicBase.cs:330 sends it as
        /// LS_MSG.ON_USE_SKILL_1.
        /// </summary>
        LS_EntityUseSkill = LS_MSG.ON_USE_SKILL_1,
        LS_FightStart = 20010,
        /// <summary>
        /// A spawned entity entered (entity): LSCopy.cs:44 registers the bare 166 to feed survive groups,
        /// LSMatchFightRecord this name; no sender yet (the spawner).
        /// </summary>
        LS_MonsterBirthed = 166,
        /// <summary>
        /// The fight is over, registered by LSMatchFightRecord: LSGame.GameOver sends it as
        /// DgMsgID.FIGHT_END (with the scene id, which the record's handler does not take).
        /// </summary>
        LS_OnFightOver = (int)DgMsgID.FIGHT_END,
        /// <summary>
        /// A hit hurt its target (LSHitContext): LSDamageJusticer.cs:232 sends it as
        /// DgMsgID.DG_ATTACK_HURT.
        /// </summary>
        LS_OnGetHitData = (int)DgMsgID.DG_ATTACK_HURT,
        /// <summary>
        /// A monster died (monster, killer, DeadType), registered by LSMatchFightRecord: the bare 165.
        /// </summary>
        LS_OnMonsterDead24 = (int)DgMsgID.LSMonsterDead,
        /// <summary>
        /// A hero died (hero, killer), registered by LSMatchFightRecord: LSPlayerBehavior.cs:153 sends it
        /// as DgMsgID.LSHeroDead.
        /// </summary>
        LS_OnPlayerEntityDead = (int)DgMsgID.LSHeroDead,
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
        /// <summary>
        /// The revive failed: LSTeamReviveComp.cs:328 sends it to the fallen hero as MsgID.ReviveFail.
        /// </summary>
        MsgReviveFailure = MsgID.ReviveFail,
        /// <summary>
        /// A team mate starts reviving the fallen hero, whose wait ends: LSTeamReviveComp.cs:310 sends it
        /// to that hero as MsgID.ReviveEnd, LSEntityState_WaitRevive registers it by this name.
        /// </summary>
        MsgReviveStart = MsgID.ReviveEnd,
        /// <summary>
        /// The revive succeeded: LSTeamReviveComp.cs:339 sends it to the fallen hero as MsgID.ReviveSucess.
        /// </summary>
        MsgReviveSuccess = MsgID.ReviveSucess,
        MsgRoleReduceHp = 20022,
        /// <summary>
        /// A monster died (monster, killer, DeadType), registered by LSGameScoreManager for the kill score:
        /// the bare 165.
        /// </summary>
        OnEntityDied = (int)DgMsgID.LSMonsterDead,
        /// <summary>
        /// A hit landed (target, attack owner, skill id, hit score), registered by LSGameScoreManager:
        /// LSDamageJusticer.cs:634 sends it as DgMsgID.DG_NET_ATTACK_SUCCESS.
        /// </summary>
        OnHitSuccess = (int)DgMsgID.DG_NET_ATTACK_SUCCESS,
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
