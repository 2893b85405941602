/*
 * Buff-driven acting state. On entry it stops the entity, looks up a be-hit acting by the id
 * passed as the first parameter and plays it, then sends the entity a reduce-HP message addressed
 * to itself. Snapshot restore copies no fields of its own, only the base state.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
    //buff状态动作
    [DeepCopy.Snapshot]
    public class LSEntityState_BuffActing : LSEntityState
    {
        public LSEntityState_BuffActing()
        {
        }

        public LSEntityState_BuffActing(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // With no parameters no acting plays, but the reduce-HP message below is still sent.
            if(parameter.Length > 0)
            {
                string BeHitEntityActingId = parameter[0] as string;
                // Zeroing velocity first keeps the entity from sliding while the acting plays.
                Parent.Transform.Vel = LSVector.Zero;

                beHitEntityActingData = Parent.BehaviorData.GetBeHitActing(BeHitEntityActingId);
                Behavior.PlayAct(beHitEntityActingData, false);
            }
            Parent.ProcessMsg((int)LSMsgID.MsgRoleReduceHp, MsgDispatchDir.DispatchToSelf);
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
            // When LSBase.HasOverwrite(this) is true nothing is copied, not even the base fields.
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSEntityState_BuffActing)
            {
                var o = other as LSEntityState_BuffActing;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
