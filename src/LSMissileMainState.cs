/*
 * Sets up the missile's top-level state in the battle logic. On init it asks LSEntityStateFactory
 * for each child state, with this state as parent, and only then lets the base entity state
 * initialize. Begin, end and update pass straight to the base. Overwrite hands the other state to
 * the base and then to a custom step, unless this instance is already marked as overwritten.
 */
using GameData;
using System.Runtime.CompilerServices;
using DeepCopy;

namespace BattleLogic{
    [Snapshot]
    public partial class LSMissileMainState : LSEntityMainState{
        public LSMissileMainState (){ }

        public LSMissileMainState(LSGame game, LSBehavior action) : base (game, action){ }

        /// <summary>
        /// Takes an id and a parent state, so this main state can itself sit under another state.
        /// </summary>
        public LSMissileMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction) : base (game, stateid, parent, baseAction){ }

        protected override void OnStateInit(){
            // Shared entity states come first: idle, moving, pausing all logic, hit action,
            // removal and a none state.
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MSIdle, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MSMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MSPauseAllLogic, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MSHitAction, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MSRemove, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MSNone, this));
            // The flights the idle state routes an aiming, bounding or stretching missile to.
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MissileAimFly, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MissileBouncingFly, this));
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.MissileDelayEffect, this));
            // The landing with a follow-up missile the flight goes to (eDropResult.NewMissile).
            AddSubState(LSEntityStateFactory.CreateState(game,(LSEntityStateType)StateTypeObserver.LSMovingMissileStateEvent_DroppingBomb, this));

            // Base initialization runs only after all sub-states are registered.
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter){
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd(){
            base.OnStateEnd();
        }

        protected override void OnUpdate(){
            base.OnUpdate();
        }

        public override void Overwrite(LSState other) {
            // When LSBase.HasOverwrite reports this instance, both the base overwrite and the
            // custom step below are skipped.
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSMissileMainState) {
                LSMissileMainState c = other as LSMissileMainState;
            }
            base.Overwrite(other);
            // The custom step runs only after the base overwrite has finished.
            Overwrite_Custom(other);
        }
    }
}
