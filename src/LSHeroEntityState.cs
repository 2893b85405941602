using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Main state machine of a hero: it holds every state a hero can be sent to (moving, jumping,
    /// hit reactions, death and revive, skills, pick-ups, end showings) under their
    /// LSEntityStateType ids, as LSEntityStateFactory builds them. A hero attacks through its
    /// skills (the attack key is hotkey slot 0), so it has no Attack state: the attack key leaves
    /// Idle to the skill, which runs in its skill state (MoveSkill_Run and the like).
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSHeroEntityState : LSEntityMainState
    {
        private static readonly LSEntityStateType[] HERO_STATES =
        {
            LSEntityStateType.Idle,
            LSEntityStateType.Walk,
            LSEntityStateType.Move,
            LSEntityStateType.Jump,
            LSEntityStateType.Roll,
            LSEntityStateType.Fall,
            LSEntityStateType.MoveControl,
            LSEntityStateType.FreePathMove,
            LSEntityStateType.LSES_LOCK,
            LSEntityStateType.LSES_MOVE_TO,
            LSEntityStateType.LSES_MOVE_WALK_TO,
            LSEntityStateType.PoseIdle,
            LSEntityStateType.StandUp,
            LSEntityStateType.Dizzy,
            LSEntityStateType.Backlash,
            LSEntityStateType.ParrySuc,
            LSEntityStateType.Behavior_InAir,
            LSEntityStateType.Dead,
            LSEntityStateType.DeadByDamage,
            LSEntityStateType.DeclareDead_Die,
            LSEntityStateType.Player_Die,
            LSEntityStateType.Player_DieByDamage,
            LSEntityStateType.Dead_DelayRevive,
            LSEntityStateType.Player_Helping,
            LSEntityStateType.Player_Revive,
            LSEntityStateType.Revive,
            LSEntityStateType.Fuhuo,
            LSEntityStateType.PickDropEntity,
            LSEntityStateType.Perform,
            LSEntityStateType.PlayerWatcherActing,
            LSEntityStateType.ST_BROKEN_ITEM_TRIGGER_PUSH_MOVE,
            LSEntityStateType.MoveSkill_Run,
            LSEntityStateType.Skill_Horizontal_running,
            LSEntityStateType.Skill_Horizontal_surge,
            LSEntityStateType.Skill_run_mutation,
            LSEntityStateType.Skill_run_storage,
            LSEntityStateType.Skill_unite_main,
            LSEntityStateType.Skill_unite_sub,
            LSEntityStateType.Skill_Run_SkillSummonedEntity_Tick,
            LSEntityStateType.ESS_SkillCasting,
            LSEntityStateType.ESS_SkillTransform,
            LSEntityStateType.ChargingSkill,
            LSEntityStateType.SkillAction,
            LSEntityStateType.SwopSkill,
            LSEntityStateType.SWOP_OFF,
            LSEntityStateType.INTEND_BLOOD,
            LSEntityStateType.PLAYER_STATE_ACK_NOACT,
            LSEntityStateType.Player_PrepareSkill,
            LSEntityStateType.Player_DoSkill,
            LSEntityStateType.Player_DoingSkill,
            LSEntityStateType.Player_AfterSkill,
            LSEntityStateType.Player_WaitSwitch,
            LSEntityStateType.Player_WaitAttack,
            LSEntityStateType.EST_PVM_WAIT,
            LSEntityStateType.EST_TSPORTS_VICACT,
            LSEntityStateType.EST_TSPORTS_LOSACT,
            LSEntityStateType.JumpIn,
            LSEntityStateType.JumpOut,
            LSEntityStateType.Slink,
            LSEntityStateType.Sleep,
            LSEntityStateType.SleepWakeUp,
            LSEntityStateType.Standby,
            LSEntityStateType.SLOW,
            LSEntityStateType.Action,
            LSEntityStateType.BeHitActing,
            LSEntityStateType.BeAttackNormal,
            LSEntityStateType.BeHit,
            LSEntityStateType.BeBlow,
            LSEntityStateType.BeThrow,
            LSEntityStateType.BeThrown,
            LSEntityStateType.Lay,
            LSEntityStateType.BeHitKneel,
            LSEntityStateType.BeBlowGround,
            LSEntityStateType.GroundBounce,
            LSEntityStateType.BeAttackBounce,
            LSEntityStateType.BeBlowGroungBounce,
            LSEntityStateType.SmashDown,
            LSEntityStateType.BeSmashDown,
            LSEntityStateType.BeHitSpecial,
            LSEntityStateType.BeBlowForecastErr,
            LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY,
            LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY_AND_NOT_HIT_OFF,
            LSEntityStateType.BeAttract,
            LSEntityStateType.Attract,
            LSEntityStateType.WallBounce,
            LSEntityStateType.BeBlowWallBounce,
            LSEntityStateType.BeAttack,
        };

        public LSHeroEntityState()
            : base()
        {
        }

        public LSHeroEntityState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSHeroEntityState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
            for (int i = 0; i < HERO_STATES.Length; i++)
            {
                AddSubState(LSEntityStateFactory.CreateState(game, HERO_STATES[i], this));
            }
            base.OnStateInit();

            // A hero made new (not taken from the pool, whose InitOnGetFromPool sends it to Idle)
            // stands in Idle from the start, as a pit does, so skill checks find a current state.
            SetSubState((int)LSEntityStateType.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
