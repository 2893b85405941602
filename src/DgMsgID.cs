/// <summary>
/// Ids of the battle's game-wide messages: sent through the messengers (Broadcast, AddListener)
/// and, as their numbers, through the message pipes (RegisterMsg, ProcessMsg, ProcessGameMsg).
/// The numbers start at 10000 so they never meet the small literal ids and the other id enums
/// (LSMsgID 20000, GameData.GMsgID 30000, GameFramework.GameEntityMsgDef 40000) on one pipe.
/// </summary>
public enum DgMsgID
{
    ACTOR_ACTION_PERFORM_END = 10000,
    ACTOR_BORN,
    ACTOR_BTSTATE,
    ACTOR_CLICK,
    ACTOR_DEAD,
    ACTOR_HEALTH,
    ACTOR_HEALTHBEHAVIOR,
    ACTOR_HPLOOP_CHANGE,
    ACTOR_HP_CHANGE,
    ACTOR_LIFE_MODIFY,
    ACTOR_RECYCLE,
    ADD_UI_WIDGET,
    ATTACK_HP,
    ActingWordsID,
    ActionFail,
    ActionOk,
    ActiveMonsterEnter,
    ActiveMonsterLeave,
    AddOverCondition,
    AutoControlJump,
    BATTLESHARDUI_LOCKSCREENON,
    BATTLESHARDUI_ROLESORTGUIDE,
    BATTLESHARDUI_SKILLCAMERAAEFFECT,
    BATTLESHARDUI_SKILLROLEEND,
    BATTLESHARDUI_SKILLROLEEND_WITH_SORT,
    BATTLEWAVE_ENTER,
    BATTLEWAVE_FINISH,
    BATTLEWAVE_STARTWAVE,
    BATTLE_ADD_HUREFFECT,
    BATTLE_NEWROUND,
    BATTLE_TURNROUND,
    BEHAVE_CAMERA_CONTROL,
    BEHAVE_CAMERA_CONTROL_SHOWMAINCAMERAONNEXTFRAME,
    BE_ATTACK_HP,
    BE_RECOVER_HP,
    BOSS_HP_CHANGED,
    BattleCopyItemUseOk,
    BattleShowMessageBox,
    BroadcastPartnerMonster,
    BroadcastTipsOnSwap,
    /// <summary>
    /// A broken item died (item), sent by LSBrokenBehavior.DoDead: the bare 169.
    /// </summary>
    BrokenEnd = DGMSG_EntityBrokenKilledObject,
    BuffAttrChange = 10041,
    CHANGE_NAME_END,
    COPY_NAME_DISPLAY,
    COPY_READY,
    COPY_START,
    CatchBegain,
    CatchRelease,
    Cc_BattleEnd,
    Cc_ScenarioEnd,
    CharacterJumpFinish,
    ClearAllAssets,
    ClearPopUI,
    CloseScoreBoard,
    CommanderEnd,
    ContantDroped,
    /// <summary>
    /// The copy-over leave ended (LSStandAloneCopyMainState): its CST_PVM_COPYOVER state throws it up as
    /// FFMsgDefine.MSG_ID_COPYOVER_LEAVEEND.
    /// </summary>
    CopyOverLeaveEnd = BattleLogic.FFMsgDefine.MSG_ID_COPYOVER_LEAVEEND,
    DGMSGID_BUFFWaringUpdate = 10057,
    DGMSGID_BUFFWaringUpdateBoss,
    DGMSGID_MIRRORCLASS_CHANGESKILLSORT,
    /// <summary>
    /// An entity was hit (target, attack owner), registered by LSPvmCopyOverCondition for the be-hit count:
    /// the bare 163.
    /// </summary>
    DGMSG_BeingAttacked = DG_SEED_BE_HIT,
    DGMSG_CopyConditionEnabled = 10061,
    /// <summary>
    /// The fight clock ran out, registered by LSPvmCopyOverCondition: the bare 219 of LSMatchFightTimer.
    /// </summary>
    DGMSG_CopyPveTimeOver = TimeOver,
    DGMSG_EntityBeDeath = 10063,
    /// <summary>
    /// A broken item died (item): LSBrokenBehavior sends it as BrokenEnd, LSSceneJumpPointSpawner.cs:38
    /// registers the bare 169, LSPvmCopyOverCondition this name.
    /// </summary>
    DGMSG_EntityBrokenKilledObject = 169,
    DGMSG_EntityLeave = 10065,
    /// <summary>
    /// A pit died (pit, killer): LSRuderBehavior.cs:160 sends the bare 167 and LSPitBehavior sends it as
    /// LSPitDead; LSSceneJumpPointSpawner.cs:37 registers 167.
    /// </summary>
    DGMSG_EntityPitKilledObject = 167,
    /// <summary>
    /// A fallen hero was revived by a team mate (the hero): LSTeamReviveComp.cs:343 sends it as
    /// MsgID.TeamActiveRevive, LSPvmCopyOverCondition registers it by this name.
    /// </summary>
    DGMSG_EntityRevive = BattleLogic.MsgID.TeamActiveRevive,
    /// <summary>
    /// A monster died (monster, killer, DeadType): LSMonsterBehavior.cs:249 sends it as LSMonsterDead,
    /// LSSceneJumpPointSpawner.cs:36 registers the bare 165.
    /// </summary>
    DGMSG_EntityVoidCallBackDead = 165,
    DGMSG_GameOverExtraTime = 10069,
    DGMSG_GameStoyRop,
    /// <summary>
    /// A damage-over-time tick (LSBuff_OilFire): the bare 536872480.
    /// </summary>
    DGMSG_ID_AI_DMGPERSECOND = DG_SEED_DAMAGE_PERSECOND,
    DGMSG_ID_HURTBOSS_SYN = 10072,
    /// <summary>
    /// A hero's door entrance finished (the hero): LSHeroEntranceState_Leave.cs:149 broadcasts it as
    /// NOTICE_BATTLE_ENTITY_ENTRANCE_DONE, the door nodes listen by this name.
    /// </summary>
    DGMSG_ID_SWITCH_DOOR_PLAYING_OVER = NOTICE_BATTLE_ENTITY_ENTRANCE_DONE,
    /// <summary>
    /// A hero's vehicle entrance finished (the hero): LSHeroEntranceState_Vehicle.cs:115 broadcasts it as
    /// NOTICE_BATTLE_VEHICLE_LEAVE_DONE, AnimProcessEnterDoorNodeVehicle listens by this name.
    /// </summary>
    DGMSG_ID_SWITCH_DOOR_PLAYING_VEHICLE_OVER = NOTICE_BATTLE_VEHICLE_LEAVE_DONE,
    /// <summary>
    /// A buff on an entity stacked again (entity, buff id): LSBuffSystem.cs:327/337/360 send it as
    /// LSMsgSimple.BuffEvent_OnBuffStacksChanged, LSPvmCopyOverCondition registers it by this name.
    /// </summary>
    DGMSG_SelfBuffLayerChange = BattleLogic.LSMsgSimple.BuffEvent_OnBuffStacksChanged,
    DG_ATTACK_DAMAGE = 10076,
    DG_ATTACK_HURT,
    DG_COMBO_ADD,
    DG_COMBO_STATE_CHANGE,
    DG_NET_ATTACK_SUCCESS,
    DG_PROTECT_UPDATE,
    DG_SEED_ATTACK_HURT_TO_CLIENT,
    DG_SEED_ATTACK_SUCCESS_NOTIFY,
    /// <summary>
    /// An entity was hit (target, attack owner): LSDamageJusticer.cs:1167 sends it by this name,
    /// LSSceneJumpPointSpawner.cs:42 registers the bare 163.
    /// </summary>
    DG_SEED_BE_HIT = 163,
    /// <summary>
    /// A damage-over-time tick (DamagePerSecondParam): LSBuff_ZongDamagePercentSec.cs:65 sends the bare
    /// 536872480, LSDamageJusticer registers it by this name; the other buffs' names share this value.
    /// </summary>
    DG_SEED_DAMAGE_PERSECOND = 536872480,
    DG_SEED_PLAYER_MISS = 10086,
    DG_SEED_REDOHP_PERCENT,
    DG_SEED_SHOW_COMBO_NUM,
    DG_SHOW_DAMAGE_LAB,
    DG_SHOW_DAMAGE_LAB_CRITICAL,
    DG_SHOW_DAMAGE_LAB_LOCAL,
    DG_SHOW_DAMAGE_LAB_MONSTER,
    DG_SHOW_DAMAGE_LAB_SELF,
    DIALOG_END,
    DM_FIGHT_COPYNAME,
    DM_FIGHT_COPYNAME_END,
    DM_FIGHT_SCENARIO,
    DM_FIGHT_START,
    DM_OUTSCREEN_EFF,
    DM_OUTSCREEN_EFFFINISH,
    DM_WATCHER_CHANGEHEAD,
    DM_WATCHER_REFRESHHEAD,
    DgClientPlayerDead,
    DgMsgID_BUDDYSWITCH,
    DgMsgID_KILLMONSTERBATCH,
    /// <summary>
    /// A hero's hit protection changed (buddy id, on): LSDamageJusticer.cs:1030/1399 send it as
    /// DG_PROTECT_UPDATE, LSMatchFightRecord registers it by this name.
    /// </summary>
    DgMsgID_PROTECTHP = DG_PROTECT_UPDATE,
    DisposeSkillAssistant = 10107,
    DoUI_CloseTime,
    DoUI_ShowTime,
    DropItem,
    ENABLE_TOUCH,
    ENERGY_CHANGE,
    ENTITY_CURHP_CHANGE,
    ENTITY_HP_PERCENT,
    EVENT_BOSS_SHOW_END,
    EVENT_BUBBLE_TALK_TO_LOGIC,
    EVENT_CLASSICS_DIALOG_END,
    EVENT_CLOSE_CAMERA_SCENARIO_MODE,
    EVENT_COPY_BRIEF_END,
    EVENT_COPY_DTITLE_END,
    EVENT_PLAY_SOUND,
    EVENT_REAL_NAME_AUTH_END,
    EVENT_SCENARIO_DIALOG_END,
    EVENT_SCENE_ANIMATION_END,
    EVENT_SWITCH_CAMERA_SCENARIO_MODE,
    EVENT_TO_GUIDE,
    /// <summary>
    /// The end showing finished: LSPvpCopyState_EndShowing throws it up by this name,
    /// LSPvmCopyState_EndShowing (the stand-alone copy's) as Trigger_CopyOverShow.
    /// </summary>
    EndShowingEnd = (int)BattleLogic.LSGameState.LSGameEngineTrigger.Trigger_CopyOverShow,
    /// <summary>
    /// The enemy break show ended (LSStandAloneCopyMainState): LSPvmCopyState_EnemyBreak.cs:88 sends it as
    /// Trigger_CloseShow.
    /// </summary>
    EnemyBreakEnd = (int)BattleLogic.LSGameState.LSGameEngineTrigger.Trigger_CloseShow,
    /// <summary>
    /// An enemy break starts (the boss), registered by LSStandAloneCopyMainState as LSPvmCopyMainState
    /// registers FFMsgDefine.MSG_ID_BOSSENEMYBREAK.
    /// </summary>
    EnemyBreakStart = BattleLogic.FFMsgDefine.MSG_ID_BOSSENEMYBREAK,
    EnterFinish = 10130,
    /// <summary>
    /// A hero died (hero, killer): LSPlayerBehavior.cs:153 sends it as LSHeroDead; LSPvpCopyOverCondition
    /// and LSCopySwitchBortherLogic register it by this name.
    /// </summary>
    EntityDead = LSHeroDead,
    EquipRelic = 10132,
    /// <summary>
    /// A scenario started or ended (bool; LSScenePartTransition): ScenarioManager.cs:282 sends it as
    /// OnScenarioActive.
    /// </summary>
    EventScenarioActiveState = OnScenarioActive,
    FIGHT_END = 10134,
    GUILD_CHALL_HP_CHANGE,
    /// <summary>
    /// The copy is over (dead or beaten entity, killer; both null when decided elsewhere):
    /// LSTSportsScene_Normal.cs:62 and LSRuderBehavior.cs:215 send the bare 175, LSPVPScene_Normal sends
    /// this name in the same code; each mode's copy main state registers it under its own name, which
    /// shares this value.
    /// </summary>
    GameOver = 175,
    Game_Copy_Opend = 10137,
    HERO_CDTIME_CLEAR,
    HIDE_ALL_EXCEPT,
    HIDE_ALL_UI,
    HIDE_LOADING,
    HalfPartnerFightOver,
    HalfPartnerFightStart,
    /// <summary>
    /// A hero has entered the scene (its id): LSDelegateStatic.cs:122 sends the bare 19 for a direct entry,
    /// LSTSportsScene_Ready.cs:34 registers 19; the other ready states register it under their own names,
    /// which share this value.
    /// </summary>
    HeroEnterFinished = 19,
    HurtOrRecover = 10145,
    ID_NtfClientPlayEff,
    InEntity,
    /// <summary>
    /// A damage-over-time tick (battle action event): the bare 536872480.
    /// </summary>
    JSBT_DoDamAction_PerSecond = DG_SEED_DAMAGE_PERSECOND,
    KingUniteBegin = 10149,
    KingUniteBeginHasPlayer,
    KingUniteBeginTimeOut,
    /// <summary>
    /// A logic command for the command manager (LSScenePartTransition): the bare 264.
    /// </summary>
    LBLogicCommand_BySelf = OnLogicCommand,
    LEAVE_GAME = 10153,
    LSArcherAddHappinessValue,
    /// <summary>
    /// A character's jump ended (its id): LSEntityState_Jump.cs:186 broadcasts it as CharacterJumpFinish,
    /// LSScenarioAction listens by this name.
    /// </summary>
    LSBehaviorSys_JumpEnd = CharacterJumpFinish,
    LSBehaviorSys_UseSkillEnd = 10156,
    /// <summary>
    /// An entity's walk along a path ended (buddy id, path type, reached): LSEntityState_LockPath.cs:172
    /// broadcasts it as PathEndBroadcast, LSScenarioAction listens by this name.
    /// </summary>
    LSBehaviorSys_Walk_PathEnd = PathEndBroadcast,
    LSBussinessMsg_ExploreDurationChanged = 10158,
    LSBussinessMsg_ExploreModeChanged,
    LSBussinessMsg_FirstHitEvent,
    LSBussinessMsg_ForbidExploreModeChanged,
    LSBussinessMsg_OutScreenEff,
    /// <summary>
    /// A hero died (hero, killer): LSPlayerBehavior sends it under this name, the PvM copy's over
    /// condition registers it as DGMSG_EntityBeDeath, so both are one id.
    /// </summary>
    LSHeroDead = DGMSG_EntityBeDeath,
    /// <summary>
    /// A monster died (monster, killer, DeadType): LSMonsterBehavior sends it under this name, the
    /// copy's over condition registers it as DGMSG_EntityVoidCallBackDead, so both are one id.
    /// </summary>
    LSMonsterDead = DGMSG_EntityVoidCallBackDead,
    /// <summary>
    /// A pit died (pit, killer): LSPitBehavior sends it under this name, the PvM copy's over
    /// condition registers it as DGMSG_EntityPitKilledObject, so both are one id.
    /// </summary>
    LSPitDead = DGMSG_EntityPitKilledObject,
    LSTransScenarioAction_OnExit = LSBussinessMsg_OutScreenEff + 4,
    LSYBALL_CATCHED,
    LS_ENTITY_PROTECT_INFOUPDATE,
    LS_PASSIVESKILL_SET_HOTKEY,
    LS_TO_V_FIVE_SHIELD_HP_CHANGE,
    LS_TO_V_SHOW_BOXING_COMBO,
    LS_TO_V_SHOW_BOXING_COMBO_CLOCK,
    Ls_CloseUI,
    Ls_GameWin,
    Ls_ShowProgress,
    Ls_ShowUI,
    MC_OnSwitchBrother,
    MSG_LOCKSTEP_MODULE_MATCH_AddTime,
    /// <summary>
    /// A monster died (monster, killer, DeadType), registered by LSScenePartTransition: the bare 165.
    /// </summary>
    MonsterKilled = LSMonsterDead,
    MsgAvatarDie = 10180,
    /// <summary>
    /// An entity's HP changed (HPChangeParam, is boss): LSAttribute.cs:3312 sends it as HurtOrRecover,
    /// LSMonsterStage registers it by this name.
    /// </summary>
    MsgHpChange = HurtOrRecover,
    NOTICE_BATTLE_ENTITY_ENTRANCE_DONE = 10182,
    NOTICE_BATTLE_VEHICLE_LEAVE_DONE,
    OPEN_NARRATION_DIALOG,
    OnCommand_ChangeBuffStatus,
    OnControlCamera,
    OnEnterState,
    OnIDisableSubmitComand,
    // Logic commands go to the command manager, which registers them under lsMsgID.GameOverCommand.
    OnLogicCommand = BattleLogic.lsMsgID.GameOverCommand,
    OnPlayerScoreAdd = 10190,
    OnReadyState,
    OnScenarioActive,
    OnShowDialogue,
    OnShowMapName,
    OnSwitchBrother,
    OnSwitchBrotherJudgeForPlot,
    OnTransfigureEnd,
    OnlyPlayerOffline,
    OnlyPlayerOnline,
    OpenScoreBoard,
    OtherMonsterBorn,
    PathEndBroadcast,
    /// <summary>
    /// A player picked up a copy item (item, player id), registered by LSGameScoreManager: the bare
    /// 0x50000102.
    /// </summary>
    PickupCopyItem = PlayerPickupItem,
    /// <summary>
    /// A pit's stage event (GameEvent_PitComplete) completed: it tells each of its pits so (WorldMsgID
    /// PER_T7_EVENT_ENTITY_HIDDEN, to the pit itself), and the pit's hit state (LSPitState_BeAttack) waits
    /// for it under this name to play its success acting and stay complete.
    /// </summary>
    PitActiveComplete = BattleLogic.WorldMsgID.PER_T7_EVENT_ENTITY_HIDDEN,
    /// <summary>
    /// A player picked up a copy item (item, player id): LSUseItemComp.PickUpSucces sends it by this name,
    /// LSSceneJumpPointSpawner.cs:40 registers the bare 0x50000102.
    /// </summary>
    PlayerPickupItem = 0x50000102,
    PlayerPickupMagicItem = 10206,
    PlayerTeamCollectEnergyStageAndValueChanged,
    PlayerTeamEquipMagic,
    PredictCreateEnd,
    ProvokeEnd,
    RAGE_CHANGE,
    RAGE_CHANGE_OTHER,
    RECOVER_HP,
    ROLE_HP,
    ROLE_HP_PERCENT,
    ROLE_LEVEL,
    ROLE_TIRED,
    RemoveEffect,
    RequestCostHp,
    ReviveSuccess,
    SCENE_PERFORM_END,
    SHOW_UNITED_SETTLEMENT,
    SKILL_COOLDOWN_START,
    SM_LifeProbar,
    ScenePartFinished,
    ScenePartSwitch,
    ShowAttrFloatingText,
    ShowBuddy,
    ShowFloatingText,
    ShowPanel,
    ShowRevive,
    ShowTaskTip,
    ShowUI,
    ShowViewUIAction,
    /// <summary>
    /// The slow camera ended: LSCopyState_SlowCamera.cs:120 throws it up as DgMsgID.StateComplete; the copy
    /// main states register it under their own names, which share this value.
    /// </summary>
    SlowCameraEnd = StateComplete,
    StateComplete = 10236,
    /// <summary>
    /// The current hero changed (update UI, hero): LSTransfigurationManager sends it by this name,
    /// LSMatchFightRecord registers it as DgMsgID_BUDDYSWITCH.
    /// </summary>
    SwitchCurHero = DgMsgID_BUDDYSWITCH,
    SwitchSceneSuccess = 10238,
    TeamPoint,
    TeamUniteSkillEnd,
    /// <summary>
    /// The team copy is over (LSTeamCopyOverCondition): the bare 175.
    /// </summary>
    TildeBossKilled = GameOver,
    /// <summary>
    /// The fight clock ran out: LSMatchFightTimer.cs:271 sends the bare 219; the over conditions register
    /// it (LSPvpCopyOverCondition by this name).
    /// </summary>
    TimeOver = 219,
    TriggerPushFinish = 10243,
    UGUI,
    UGUICtrlStateChange,
    UGUI_Closed,
    UGUI_EnemyDestroyAni_Start,
    UGUI_Open,
    UIHideWords,
    UIRuntimeWordsSkill,
    UIShowWords,
    UI_HIDE,
    UI_OPEN,
    UI_OPEN_PANEL,
    UI_SHOW,
    UNKNOWN_MSG,
    /// <summary>
    /// A player used a copy item (item, player guid): LSUseItemComp sends it by this name,
    /// LSSceneJumpPointSpawner.cs:41 registers the bare 0x50000106.
    /// </summary>
    UseCopyItem = 0x50000106,
    combobonus = 10258,
    commitenergy,
    gameFinish,
    /// <summary>
    /// A scenario ended: LSRuderBehavior and AnimProcessOpenDoor both wait for it; no sender in src.
    /// </summary>
    onScenarioEnd = Cc_ScenarioEnd,
    remove_view_ui = 10262,
    requestDropItem,
}
