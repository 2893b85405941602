using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Dodge (roll) state, entered on the Dodge key from Idle and LockPath, and from Jump, StandUp and
    /// a skill while they let a dodge through. The character plays its "Roll" acting, whose frame
    /// offsets carry it forward the way it faces, and goes back to Idle (Fall when it is still in
    /// the air) when the acting ends. Once the acting's RunFree event has fired, the stick leaves
    /// the roll for a run; its AckFree event lets skills be used from it.
    /// </summary>
    [Snapshot]
    public class LSEntityState_Roll : LSEntityState
    {
        private XplActTemplate.StructActTemplate acting;

        public LSEntityState_Roll() : base()
        {
        }

        public LSEntityState_Roll(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            runFree = false;
            ackFree = false;
            acting = BehaviorData.GetActiveActing("Roll");
            // Without a roll acting there is nothing to play, so the character stands again.
            if (acting == null)
            {
                GotoBrotherState((int)eLSEntityStateType.Idle);
                return;
            }
            // A run or walk in progress stops; the roll moves only by its acting's offsets.
            Parent.Transform.StopPhysicalTranslate();
            Behavior.PlayAct(acting, false, 0, false);
            Behavior.DoBattleInputRecord((int)eBattleInputType.Dodge);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            runFree = false;
            ackFree = false;
        }

        public override void DirectInput(LSVector dir, bool bIsRun)
        {
            if (runFree && dir != LSVector.Zero && !Parent.Behavior.Halt)
                GotoBrotherState((int)eLSEntityStateType.Move, new object[] { dir });
        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            GotoBrotherState((int)eLSEntityStateType.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityState_Roll)
                acting = (other as LSEntityState_Roll).acting;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
