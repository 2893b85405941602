/*
 * Starting the state either hands the hero straight on to HeroEnterFinish or starts a frame
 * countdown. OnUpdate counts it down once per call and, once it drops below zero, picks the step
 * sub-state from actBorn. An ActionOk, ActionFail or msg_ReadyToDie message ends the wait the same
 * way. OnStateEnd undoes the invulnerability and ground-block change on whichever path leaves the
 * state. Overwrite copies entrance and delayTime from another instance, so the countdown carries
 * over into this state.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A hero entering a scene (HeroWaitEnter): with an entrance action (BornType.entranceAction)
    /// it waits delayTime frames, held invulnerable, and plays the action in the step sub-state
    /// that matches entrance.actBorn (a vehicle brings it in); when the step is done, or at once
    /// for any other entrance, it goes on to HeroEnterFinish.
    /// parameter[0]: the EntranceParam.
    /// </summary>
    [Snapshot]
    public class LSHeroEntranceState_WaitEnter : LSEntityEntranceState
    {
        private EntranceParam entrance;
        /// <summary>
        /// A negative value means no countdown is running, and OnUpdate then does nothing.
        /// </summary>
        private int delayTime;

        public LSHeroEntranceState_WaitEnter()
        {
        }

        public LSHeroEntranceState_WaitEnter(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            // A step is done (ActionOk, the vehicle's msg_ReadyToDie) or failed: the hero is in.
            RegisterMsg((int)DgMsgID.ActionOk, OnEnterDone);
            RegisterMsg((int)DgMsgID.ActionFail, OnEnterDone);
            RegisterMsg(BuffMsg.msg_ReadyToDie, OnEnterDone);
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MoveTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.JumpTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.UseSkill, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Airland, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Vehicle, this));
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            entrance = parameter != null && parameter.Length > 0 ? parameter[0] as EntranceParam : null;
            // This is reset before the early hand-off below, so a state left at once keeps
            // OnUpdate idle.
            delayTime = -1;
            Parent.Attribute.bLeaveScene = false;
            if (entrance == null || entrance.typeBorn != BornType.entranceAction)
            {
                GotoBrotherState((int)LSEntityEntranceStateType.HeroEnterFinish);
                return;
            }
            Parent.GodComp.ForceSetGod(true);
            Parent.Transform.EnableGroundBlock = false;
            delayTime = entrance.delayTime;
        }

        protected override void OnUpdate()
        {
            if (delayTime < 0)
                return;
            delayTime--;
            // A step starts on update delayTime + 1. With delayTime 2 the value goes 1, 0, then -1
            // and the step starts; with 0 it starts on the first update.
            if (delayTime >= 0)
                return;
            switch (entrance.actBorn)
            {
                case BornAction.None:
                case BornAction.Ground:
                case BornAction.Run:
                    GotoSubState((int)LSEntityEntranceStateType.MoveTo, entrance);
                    break;
                case BornAction.Jump:
                    // The Jump and Airland steps get only jumpSpeed, and UseSkill gets only
                    // skillID.
                    GotoSubState((int)LSEntityEntranceStateType.JumpTo, entrance.jumpSpeed);
                    break;
                case BornAction.Skill:
                    GotoSubState((int)LSEntityEntranceStateType.UseSkill, entrance.skillID);
                    break;
                case BornAction.Airland:
                    GotoSubState((int)LSEntityEntranceStateType.Airland, entrance.jumpSpeed);
                    break;
                case BornAction.EnterVehicle:
                    // The vehicle step gets the whole EntranceParam plus the Enter direction.
                    GotoSubState((int)LSEntityEntranceStateType.Vehicle, entrance, eVehicleEntranceType.Enter);
                    break;
                default:
                    // Any other action skips the step. delayTime stays at -1, so later updates
                    // return at once.
                    OnEnterDone();
                    break;
            }
        }

        private void OnEnterDone()
        {
            GotoBrotherState((int)LSEntityEntranceStateType.HeroEnterFinish);
        }

        protected override void OnStateEnd()
        {
            // This runs on every exit, including the immediate hand-off in OnStateBegin.
            Parent.GodComp.ForceSetGod(false);
            Parent.Transform.EnableGroundBlock = true;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSHeroEntranceState_WaitEnter o = other as LSHeroEntranceState_WaitEnter;
            if (o != null)
            {
                // A null source clears entrance. Otherwise this state's own EntranceParam, created
                // if missing, takes the source's values through its Overwrite.
                if (o.entrance == null) entrance = null;
                else
                {
                    if (entrance == null) entrance = new EntranceParam();
                    entrance.Overwrite(o.entrance);
                }
                delayTime = o.delayTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
