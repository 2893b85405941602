/*
 * Plays the action named by the first entry parameter when a pit enters its complete state, and
 * adds nothing else on update or overwrite.
 */
using GameData;
using Vector3 = UnityEngine.Vector3;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSPitState_Complete : LSEntityState
    {
        public LSPitState_Complete()
        {

        }
        public LSPitState_Complete(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }
                
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            if (parameter != null && parameter.Length >= 1)
            {
                // A first parameter that is not a string gives a null name, which is still passed
                // on to GetSkillActing.
                string strAction = parameter[0] as string;

                XplActTemplate.StructActTemplate actTemplate = BehaviorData.GetSkillActing(strAction);
                Parent.Behavior.PlayAct(actTemplate, false, 0, false);

            }

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSPitState_Complete)
            {
                // There are no fields to copy; only the base state is overwritten.
                LSPitState_Complete source = (other as LSPitState_Complete);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
