/*
 * Idle state for a pit: on entry it stops physical motion and, when given an action name as first
 * parameter, plays that action.
 */
using GameData;
using Vector3 = UnityEngine.Vector3;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSPitState_Idle: LSEntityState_Idle
    {
        public LSPitState_Idle()
        {

        }
        public LSPitState_Idle(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            // Motion stops even when no action is passed.
            Parent.Transform.StopPhysicalTranslate();
            if (parameter != null && parameter.Length >= 1)
            {
                string strAction = parameter[0] as string;
                // The acting data goes into beHitEntityActingData, the same inherited field the
                // hit and enter states set.
                beHitEntityActingData = BehaviorData.GetSkillActing(strAction);
                Parent.Behavior.PlayAct(beHitEntityActingData, false, 0, false);
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSPitState_Idle)
            {
                LSPitState_Idle source = (other as LSPitState_Idle);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
