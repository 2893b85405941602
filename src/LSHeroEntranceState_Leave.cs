/*
 * Runs a hero's leave-scene sequence as a snapshot-copyable entrance state. On begin it forces the
 * god flag on; unless the entrance is of Create type, it also plays an optional leave effect,
 * marks the entity as leaving, lifts ground blocking and disables the command handler. OnUpdate
 * counts down the entrance delay and then enters the sub-state that matches the entrance action. A
 * msg_ReadyToDie or msg_AllModelSetready message, or the Create path, runs OnEnAndExOK, which
 * restores the transform flags and moves to the Ready sibling. OnStateEnd releases the god flag
 * and the command lock and broadcasts that the entrance is done.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroEntranceState_Leave : LSEntityEntranceState
    {
        /// <summary>
        /// Entrance settings taken from the first begin parameter; OnUpdate reads actBorn and its
        /// action-specific fields to choose a sub-state, and Overwrite deep-copies the object.
        /// </summary>
        private EntranceParam entrance;
        /// <summary>
        /// Frames left before the entrance action starts. Once the value is negative OnUpdate does
        /// nothing, and that includes a negative configured delay.
        /// </summary>
        private int delayTime;

        public LSHeroEntranceState_Leave()
        {
        }
        public LSHeroEntranceState_Leave(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            // Both messages lead to OnEnAndExOK, so whichever one arrives first ends the leave
            // sequence.
            RegisterMsg(BuffMsg.msg_ReadyToDie, OnEnAndExOK);
            RegisterMsg(BuffMsg.msg_AllModelSetready, OnEnAndExOK);

            // Eight action sub-states are registered here, and each GotoSubState target in
            // OnUpdate is one of them.
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.MoveTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.JumpTo, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.UseSkill, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Airland, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Slink, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.TiaoChuan, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Vehicle, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.JumpDown, this));
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            // The god flag stays forced on for the whole sequence; OnEnAndExOK and OnStateEnd both
            // force it off again.
            Parent.GodComp.ForceSetGod(true);

            // The first parameter must be an EntranceParam, because the direct cast throws on any
            // other type.
            entrance = (EntranceParam)parameter[0];
            // A Create-type entrance skips the effect, the delay and the action: it restores the
            // entity at once and heads to Ready.
            if (entrance.typeBorn == BornType.Create)
            {
                OnEnAndExOK();
                GotoBrotherState((int)LSEntityEntranceStateType.Ready);
            }
            else
            {
                if (Parent.EffectVisual != null && entrance.leaveEffectParam != null)
                {
                    EffectPlayParam param = new EffectPlayParam();
                    param.bFollow = false;
                    param.strEffectID = entrance.leaveEffectParam.effectId;
                    // The delay is converted from milliseconds to seconds, so 500 becomes 0.5f.
                    param.fTempDelayTime = (float)entrance.leaveEffectParam.delayTime / (float)1000;
                    param.RelatePos = LSDataHelper.U3DVector2LSVector(entrance.leaveEffectParam.effectPos);
                    param.strFollowObj = "Dummy_01";
                    Parent.EffectVisual.PlayEffect(param);
                }

                Parent.Attribute.bLeaveScene = true;

                Parent.Transform.EnableGroundBlock = false;
                delayTime = entrance.delayTime;

                // Commands stay blocked until OnStateEnd turns the handler back on.
                Parent.GetComponent<LSCommandHandler>().EnableCommandHandler = false;
            }
        }

        protected override void OnUpdate()
        {
            // With a delay of 2, the updates take it to 1, 0 and then -1, so the action starts on
            // the third update. After that the value stays negative, and this early return keeps
            // the action from starting twice.
            if (delayTime < 0)
                return;
            delayTime--;
            if (delayTime < 0)
            {
                // The negated test is true exactly when actBorn is None or Ground, so None, Ground
                // and Run all take this first branch and walk in through MoveTo.
                if (!(entrance.actBorn != BornAction.None && entrance.actBorn != BornAction.Ground) || entrance.actBorn == BornAction.Run)
                {
                    GotoSubState((int)LSEntityEntranceStateType.MoveTo, entrance, 6);
                }
                else if (entrance.actBorn == BornAction.Jump)
                {
                    GotoSubState((int)LSEntityEntranceStateType.JumpTo, entrance.jumpSpeed);
                }
                else if (entrance.actBorn == BornAction.Skill)
                {
                    GotoSubState((int)LSEntityEntranceStateType.UseSkill, entrance.skillID);
                }
                else if (entrance.actBorn == BornAction.Airland)
                {
                    GotoSubState((int)LSEntityEntranceStateType.Airland, entrance.jumpSpeed);
                }
                else if (entrance.actBorn == BornAction.Slink)
                {
                    GotoSubState((int)LSEntityEntranceStateType.Slink, entrance);
                }
                else if (entrance.actBorn == BornAction.TiaoChuan)
                {
                    GotoSubState((int)LSEntityEntranceStateType.TiaoChuan, entrance);
                }
                else if (entrance.actBorn == BornAction.EnterVehicle)
                {
                    // The Vehicle sub-state gets the Leave type as its second parameter, which
                    // makes LSHeroEntranceState_Vehicle call SceneOut rather than SceneEnter.
                    GotoSubState((int)LSEntityEntranceStateType.Vehicle, entrance, eVehicleEntranceType.Leave);
                }
                else if (entrance.actBorn == BornAction.JumpDown)
                {
                    GotoSubState((int)LSEntityEntranceStateType.JumpDown, entrance.jumpSpeed);
                }
            }
        }

        /// <summary>
        /// Runs whenever the state exits. It undoes the god flag and command lock set in
        /// OnStateBegin even if OnEnAndExOK never ran, then announces completion with the parent
        /// entity.
        /// </summary>
        protected override void OnStateEnd()
        {
            Parent.GodComp.ForceSetGod(false);
            Parent.GetComponent<LSCommandHandler>().EnableCommandHandler = true;
            Broadcast(DgMsgID.NOTICE_BATTLE_ENTITY_ENTRANCE_DONE, Parent);
        }

        /// <summary>
        /// Shared finish step for both registered messages and the Create path. It re-enables
        /// ground blocking, releases the air lock, drops the god flag, calls ClearSlinkState on
        /// character visuals and switches to the Ready sibling.
        /// </summary>
        public void OnEnAndExOK()
        {
            Parent.Transform.EnableGroundBlock = true;
            Parent.Transform.EnableAirLock = false;
            Parent.GodComp.ForceSetGod(false);

            if (Parent.IsCharacter)
                Parent.Visual.ClearSlinkState();

            GotoBrotherState((int)LSEntityEntranceStateType.Ready);
        }

        public override void Overwrite(LSState other)
        {
            // Snapshot copy: it returns at once if LSBase.HasOverwrite reports this instance as
            // already handled; otherwise it mirrors the source's fields before the base and custom
            // copies.
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroEntranceState_Leave)
            {
                LSHeroEntranceState_Leave o = other as LSHeroEntranceState_Leave;
                // A null source entrance is mirrored as null. Otherwise the existing object is
                // reused or a new one is allocated, and its fields are copied, so the two states
                // never share one instance.
                if (o.entrance == null) entrance = null;
                else
                {
                    if (entrance == null) entrance = new EntranceParam();
                    entrance.Overwrite(o.entrance);
                }
                // Copying the countdown makes a restored state start its action on the same update
                // as the source.
                delayTime = o.delayTime;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
