using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Entrance or exit step UseSkill: the entity uses the skill (forced, no cost); once its main
    /// state is back to idle the step is done. A skill that cannot be used fails the step
    /// (DgMsgID.ActionFail).
    /// parameter[0]: the skill id.
    /// </summary>
    [Snapshot]
    public class LSEntityEntranceState_UseSkill : LSEntityEntranceState
    {
        private bool m_bWaitSkill;

        public LSEntityEntranceState_UseSkill()
        {
        }

        public LSEntityEntranceState_UseSkill(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            int skillID = parameter != null && parameter.Length > 0 ? (int)parameter[0] : 0;
            m_bWaitSkill = skillID != 0 && Parent.LsSkill != null && Parent.LsSkill.RequestUseSkill(skillID, false, true, false);
            if (!m_bWaitSkill)
                EntranceStepDone(false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (m_bWaitSkill && Parent.Behavior.GetCurrentChildStateID() == LSEntityStateType.Idle)
            {
                m_bWaitSkill = false;
                EntranceStepDone(true);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSEntityEntranceState_UseSkill o = other as LSEntityEntranceState_UseSkill;
            if (o != null)
                m_bWaitSkill = o.m_bWaitSkill;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
