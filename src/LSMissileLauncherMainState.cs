
/*
 * Sets up the top-level state of a missile launcher entity. On initialisation it asks
 * LSEntityStateFactory for each launcher sub-state, covering animation, movement, escape, launch,
 * pursuit and the jump and physics states, with this state as parent, and registers each one. The
 * begin, end and update hooks add nothing and only call the base class. Overwrite takes its data
 * from another state, first through the base class and then through Overwrite_Custom, unless
 * LSBase.HasOverwrite already reports this instance.
 */
namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSMissileLauncherMainState : LSEntityMainState
    {
        /// <summary>
        /// Parameterless constructor that sets nothing itself; the two below pass their arguments
        /// on to the matching base constructors.
        /// </summary>
        public LSMissileLauncherMainState() { }
        public LSMissileLauncherMainState(LSGame game, LSBehavior action) : base(game, action) { }

        public LSMissileLauncherMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction) : base(game, stateid, parent, baseAction) { }

        protected override void OnStateInit()
        {
            // Every sub-state gets this as its parent, so they are all created and owned by this
            // one state.
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherEveryState,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherAnimationStateEntry,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherAnimationState,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherAnimationStateOut,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherMoveIn,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherMove,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherMoveOut,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherEscape,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherLaunch,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,GameData.LSEntityStateType.MissileLauncherPursue,this));
            // The states the idle and flying states go to by launch type and drop result.
            AddSubState(LSEntityStateFactory.CreateState(this.game,(GameData.LSEntityStateType)LSMissileStateID.eLSMissileLauncherState_ElasticJump,this));
            // These ids are LSMissileStateID values cast to LSEntityStateType, so the factory
            // takes them through the same parameter as the entries above.
            AddSubState(LSEntityStateFactory.CreateState(this.game,(GameData.LSEntityStateType)LSMissileStateID.eLSMissileLauncherState_PlayPhysics,this));
            AddSubState(LSEntityStateFactory.CreateState(this.game,(GameData.LSEntityStateType)LSMissileStateID.eLSMissileLauncherState_SearchTargetAfterElasticJump,this));
            // All sub-states are added before base.OnStateInit runs, so base initialisation
            // already sees the full set. Moving this call above the AddSubState calls would change
            // that.
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void Overwrite(LSState other)
        {
            // When LSBase.HasOverwrite returns true for this instance, the method returns before
            // any data is taken from other.
            if (LSBase.HasOverwrite(this))
                return;

            base.Overwrite(other);
            // Runs after base.Overwrite, so the custom step sees the base fields already taken
            // from other.
            Overwrite_Custom(other);
        }
    }
}
