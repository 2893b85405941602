/*
 * Maps a state id to a new state object. CreateState switches on the LSEntityStateType value and
 * constructs the matching LSState subclass, passing on the game, the id as an int and the parent
 * unchanged. Several ids share one class, which can then tell them apart only by the StateID it
 * was given. For Idle, Wakeup and DestWarpSkill the class also depends on the parent's runtime
 * type, so the parent must exist before its children are requested. Every branch returns a fresh
 * object and none returns null, so callers can register the result without a check.
 */
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Builds the entity state for an LSEntityStateType id, carrying that id as its StateID. A few ids
    /// are shared by several kinds of entity; for those the owning main state picks the class.
    /// </summary>
    class LSEntityStateFactory
    {
        /// <summary>
        /// Ids without a state class of their own get a plain LSEntityState under their id, so the
        /// owner can still register and enter them.
        /// </summary>
        public static LSState CreateState(LSGame game, LSEntityStateType type, LSState parent)
        {
            // The same int goes to every constructor, so a class reached from several case labels
            // still carries the exact id that was asked for. For example, LSEntityState_Skill
            // built for Skill_unite_sub has StateID equal to (int)Skill_unite_sub.
            int id = (int)type;
            // Some case labels come from other id sets (StateTypeObserver, LSMissileStateID,
            // CommonEntityState) and are cast into this enum. C# rejects two equal constant labels
            // in one switch, so each of those values must differ from every other label here or
            // the file will not compile.
            switch (type)
            {
                // Characters
                case LSEntityStateType.Idle:
                    // Here the parent's runtime type picks the class: only under an LSPitMainState
                    // does Idle become the pit's idle state.
                    if (parent is LSPitMainState)
                        return new LSPitState_Idle(game, id, parent);
                    // Under a jump point, Idle gets the bare base class. It adds nothing beyond
                    // the shared flags and the frame count kept in curStateExeTime.
                    if (parent is LSJumpPointState)
                        return new LSEntityState(game, id, parent);
                    // Every other parent lands here, including a null parent, because an is test
                    // on null is false. LSEntityStateDef.Locomotion_stand is the Idle id, so a
                    // pose acting that asks for that name reaches this branch too.
                    return new LSEntityState_Idle(game, id, parent);
                case LSEntityStateType.PoseIdle:
                    return new LSEntityState_PoseIdle(game, id, parent);
                case LSEntityStateType.Move:
                    return new LSEntityState_Move(game, id, parent);
                // The states a skill runs in; LSSkillLogicSystem holds a skill logic for each.
                case LSEntityStateType.MoveSkill_Run:
                case LSEntityStateType.Skill_Horizontal_running:
                case LSEntityStateType.Skill_Horizontal_surge:
                case LSEntityStateType.Skill_run_mutation:
                case LSEntityStateType.Skill_run_storage:
                case LSEntityStateType.Skill_unite_main:
                case LSEntityStateType.Skill_unite_sub:
                case LSEntityStateType.Skill_Run_SkillSummonedEntity_Tick:
                case LSEntityStateType.ChargingSkill:
                    // One class serves all nine skill ids above. Anything that differs between
                    // them must be read from the StateID, since the constructor receives only the
                    // game, the id and the parent.
                    return new LSEntityState_Skill(game, id, parent);
                case LSEntityStateType.Dizzy:
                    return new LSEntityState_Dizzy(game, id, parent);
                case LSEntityStateType.Jump:
                    return new LSEntityState_Jump(game, id, parent);
                case LSEntityStateType.Roll:
                    return new LSEntityState_Roll(game, id, parent);
                case LSEntityStateType.Behavior_InAir:
                    return new LSEntityState_InAir(game, id, parent);
                case LSEntityStateType.ESS_SkillTransform:
                    return new LSEntityState_SkillTransform(game, id, parent);
                case LSEntityStateType.LockPath:
                case LSEntityStateType.LSES_LOCK:
                    // LockPath and LSES_LOCK share one class, and each instance keeps its own id.
                    return new LSEntityState_LockPath(game, id, parent);
                case LSEntityStateType.LSES_MOVE_TO:
                    return new LSEntityState_MoveTo(game, id, parent);
                // A monster's death (DoDead's Dead with a DeadType) plays its death acting on the ground.
                case LSEntityStateType.Dead:
                    // Dead is handled by its own return, but it builds the same class as the two
                    // player death ids below.
                    return new LSEntityState_GroundDeath(game, id, parent);
                case LSEntityStateType.Player_Die:
                case LSEntityStateType.Player_DieByDamage:
                    // Player_Die and Player_DieByDamage both build LSEntityState_GroundDeath, as
                    // Dead does. The three states differ only in the StateID they carry.
                    return new LSEntityState_GroundDeath(game, id, parent);
                case LSEntityStateType.Dead_DelayRevive:
                    return new LSEntityState_WaitRevive(game, id, parent);
                case LSEntityStateType.Player_Helping:
                    return new LSEntityState_ReviveTeamMate(game, id, parent);
                case LSEntityStateType.Player_Revive:
                    return new LSEntityState_PlayerRevive(game, id, parent);
                case LSEntityStateType.Backlash:
                    return new LSEntityState_Backlash(game, id, parent);
                case LSEntityStateType.PickDropEntity:
                    return new LSEntityState_PickupItem(game, id, parent);
                case LSEntityStateType.StandUp:
                    return new LSEntityState_StandUp(game, id, parent);
                case LSEntityStateType.Perform:
                    return new LSEntityState_PoseActing(game, id, parent);
                case LSEntityStateType.PlayerWatcherActing:
                    return new LSEntityState_WatchIdle(game, id, parent);
                case LSEntityStateType.Action:
                    return new LSEntityState_BuffActing(game, id, parent);
                // An acting LSBehavior.DoAction plays (a scenario act, a taunt).
                case LSEntityStateType.SkillAction:
                    return new LSEntityState_SkillAction(game, id, parent);

                // Hit reactions
                case LSEntityStateType.BeAttackNormal:
                case LSEntityStateType.BeHit:
                case LSEntityStateType.BeBlow:
                    // Three ids share the normal hit reaction. The grouped hit cases that follow
                    // work the same way: one class per group, told apart by id.
                    return new LSEntityStateBeAttack_Normal(game, id, parent);
                case LSEntityStateType.BeThrow:
                case LSEntityStateType.BeThrown:
                    return new LSEntityStateBeAttack_Throw(game, id, parent);
                case LSEntityStateType.Lay:
                case LSEntityStateType.BeHitKneel:
                case LSEntityStateType.BeBlowGround:
                    return new LSEntityStateBeAttack_Lay(game, id, parent);
                case LSEntityStateType.GroundBounce:
                case LSEntityStateType.BeAttackBounce:
                case LSEntityStateType.BeBlowGroungBounce:
                    return new LSEntityStateBeAttack_GroundBounce(game, id, parent);
                case LSEntityStateType.SmashDown:
                case LSEntityStateType.BeSmashDown:
                    return new LSEntityStateBeAttack_SmashDown(game, id, parent);
                case LSEntityStateType.Fall:
                    return new LSEntityStateBeAttack_Fall(game, id, parent);
                case LSEntityStateType.BeHitActing:
                    return new LSEntityStateBeAttack_Acting(game, id, parent);
                case LSEntityStateType.BeHitSpecial:
                case LSEntityStateType.BeBlowForecastErr:
                    return new LSEntityStateBeAttack_BackSpecial(game, id, parent);
                case LSEntityStateType.ParrySuc:
                    return new LSEntityStateBeAttack_Stance(game, id, parent);
                case LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY:
                    return new LSEntityStateBeAttack_NotHitFly(game, id, parent);
                case LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY_AND_NOT_HIT_OFF:
                    return new LSEntityStateBeAttack_NotBeatOff(game, id, parent);
                case LSEntityStateType.BeAttack:
                    // BeAttack is an id of its own, separate from BeAttackNormal above, and it
                    // builds a different class.
                    return new LSEntityState_BeAttackDisappear(game, id, parent);

                // Pushing a broken item
                case LSEntityStateType.ST_BROKEN_ITEM_TRIGGER_PUSH_MOVE:
                    // The push main state and the three STATE_PUSHITEM states are each built by
                    // their own call. Which one hangs under which comes only from the parent
                    // argument the caller passes.
                    return new LSEntityState_PushItemMain(game, id, parent);
                case LSEntityStateType.STATE_PUSHITEM_Idle:
                    return new LSEntityState_PushItemIdle(game, id, parent);
                case LSEntityStateType.STATE_PUSHITEM_MOVE:
                    return new LSEntityState_PushItemMove(game, id, parent);
                case LSEntityStateType.STATE_PUSHITEM_RELEASE:
                    return new LSEntityState_PushItemRelease(game, id, parent);

                // Hero and boss special states
                case LSEntityStateType.NormalState:
                    return new LSHeroSpecialState_Normal(game, id, parent);
                case LSEntityStateType.Aeravration:
                    return new LSHeroSpecialState_Aeration(game, id, parent);
                case LSEntityStateType.Hypnotism:
                    return new LSHeroSpecialState_Hypnotism(game, id, parent);
                case LSEntityStateType.BossSpNormal:
                    return new LSBossSpecialState_Normal(game, id, parent);
                case LSEntityStateType.BossSpBerserk:
                    return new LSBossSpecialState_Berserk(game, id, parent);
                case LSEntityStateType.BossSpExAction:
                    return new LSBossSpecialState_Armorbreak(game, id, parent);
                case LSEntityStateType.BossSpWaitArmorRecover:
                    return new LSBossSpecialState_WaitRecover(game, id, parent);

                // Missiles
                case LSEntityStateType.MSIdle:
                    return new LSMissileState_Idle(game, id, parent);
                case LSEntityStateType.MSMove:
                    return new LSMissileState_Flying(game, id, parent);
                case LSEntityStateType.MSHitAction:
                    return new LSMissileState_Exploding(game, id, parent);
                case LSEntityStateType.MissileAimFly:
                    return new LSMissileState_AutoAim(game, id, parent);
                case LSEntityStateType.MissileBouncingFly:
                    return new LSMissileState_Bounding(game, id, parent);
                case LSEntityStateType.MissileDelayEffect:
                    return new LSMissileState_Stretch(game, id, parent);
                // This missile state id comes from the StateTypeObserver set and is cast so it can
                // stand as a case label in this switch.
                case (LSEntityStateType)StateTypeObserver.LSMovingMissileStateEvent_DroppingBomb:
                    return new LSMissileState_DroppingBomb(game, id, parent);
                case LSEntityStateType.MissileLauncherEveryState:
                    return new LSMissileLauncherState_Idle(game, id, parent);
                case LSEntityStateType.MissileLauncherMove:
                    return new LSMissileLauncherState_Flying(game, id, parent);
                case LSEntityStateType.MissileLauncherPursue:
                    return new LSMissileLauncherState_AutoAim(game, id, parent);
                case LSEntityStateType.MissileLauncherMoveIn:
                    return new LSMissileLauncherState_Bounding(game, id, parent);
                case LSEntityStateType.MissileLauncherMoveOut:
                    return new LSMissileLauncherState_GroundBounce(game, id, parent);
                case LSEntityStateType.MissileLauncherLaunch:
                    return new LSMissileLauncherState_Laying(game, id, parent);
                case LSEntityStateType.MissileLauncherEscape:
                    return new LSMissileLauncherState_Exploding(game, id, parent);
                // These three launcher ids come from LSMissileStateID rather than from
                // LSEntityStateType, and the same cast rule applies to them.
                case (LSEntityStateType)LSMissileStateID.eLSMissileLauncherState_ElasticJump:
                    return new LSMissileLauncherState_Parasitic(game, id, parent);
                case (LSEntityStateType)LSMissileStateID.eLSMissileLauncherState_PlayPhysics:
                    return new LSMissileLauncherState_Tianshu(game, id, parent);
                case (LSEntityStateType)LSMissileStateID.eLSMissileLauncherState_SearchTargetAfterElasticJump:
                    return new LSMissileLauncherState_Zhanglingjian(game, id, parent);

                // Pits
                case LSEntityStateType.Wakeup:
                    // Like Idle, Wakeup depends on the parent. Only under a pit main state does it
                    // get a pit class; any other parent gets the bare base state.
                    if (parent is LSPitMainState)
                        return new LSPitState_BeAttack(game, id, parent);
                    return new LSEntityState(game, id, parent);
                case LSEntityStateType.BossDead:
                    return new LSPitState_Death(game, id, parent);
                case LSEntityStateType.PitChange:
                    return new LSPitState_BeEnter(game, id, parent);
                case LSEntityStateType.DestWarpSkill:
                    // DestWarpSkill follows the same parent test. Outside a pit it builds a plain
                    // LSEntityState with no skill logic from this factory.
                    if (parent is LSPitMainState)
                        return new LSPitState_RollingSkill(game, id, parent);
                    return new LSEntityState(game, id, parent);

                // Breakable items and jump points
                case LSEntityStateType.Broken:
                    return new LSBrokenItemState_Idle(game, id, parent);
                case LSEntityStateType.BrokenEnd:
                    return new LSBrokenItemState_Destory(game, id, parent);
                case LSEntityStateType.Created:
                    // Created always builds the jump point's closed state, whatever the parent is.
                    return new LSJumpPoint_Close(game, id, parent);

                // Dropped items
                case LSEntityStateType.DropEntityStart:
                    // LSEntityStateDef's dropped-item names are the same ids as these cases
                    // (DropedItemLying is DropEntityWait, and so on). Entering a state by one of
                    // those names therefore reaches the classes below.
                    return new LSDropedItem_Droping(game, id, parent);
                case LSEntityStateType.DropEntityWait:
                    return new LSDropedItem_Laying(game, id, parent);
                case LSEntityStateType.DropEntityJump:
                    return new LSDropedItem_Flying(game, id, parent);
                case LSEntityStateType.DropEntityFall:
                    return new LSDropedItem_Upspring(game, id, parent);
                case LSEntityStateType.DropEntityMove:
                    return new LSDropedItem_MoveToPlayer(game, id, parent);
                case LSEntityStateType.DropEntityEnd:
                    return new LSDropedItem_Dissolve(game, id, parent);

                // Vehicles
                case (LSEntityStateType)CommonEntityState.Vehicle_Enter:
                    // The vehicle ids come from CommonEntityState and are cast into this enum to
                    // serve as case labels.
                    return new LSVehicleState_Idle(game, id, parent);
                case (LSEntityStateType)CommonEntityState.Vehicle_Run:
                    return new LSVehicleState_Run(game, id, parent);
                case (LSEntityStateType)CommonEntityState.Vehicle_Leave:
                    return new LSVehicleState_Leave(game, id, parent);

                // A hero waiting in place until its entrance is done.
                case LSEntityStateType.EST_PVM_WAIT:
                    return new LSEntityState_PvmWait(game, id, parent);
                default:
                    // An id with no case gets the base class rather than an error. A missing case
                    // shows up only as a state that does nothing beyond counting frames and
                    // holding its flags.
                    return new LSEntityState(game, id, parent);
            }
        }
    }
}
