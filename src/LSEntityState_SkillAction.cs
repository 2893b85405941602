using System;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The state an acting played through LSBehavior.DoAction runs in when the acting names it
    /// (m_strActState "Show", "Action" or "Tiaoxin_01": a scenario actor's act, a taunt). DoAction
    /// hands over the acting (already reset to the one asked for), whether the state ends with the
    /// acting, and whom to tell (entity id, acting name) when the acting is over. With autoEnd the
    /// entity stands again (Idle) once the acting is over; without it, it stays until another state
    /// is entered.
    /// </summary>
    [Snapshot]
    public class LSEntityState_SkillAction : LSEntityState
    {
        private bool m_bAutoEnd = true;
        private Action<long, string> m_onActEnd;

        public LSEntityState_SkillAction()
        {
        }

        public LSEntityState_SkillAction(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }

        /// <summary>parameter: the acting, autoEnd, the callback (LSBehavior.DoAction).</summary>
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_bAutoEnd = (bool)parameter[1];
            m_onActEnd = parameter[2] as Action<long, string>;
            Parent.Transform.Vel = LSVector.Zero;
            Behavior.PlayAct((BattleEntityActing)parameter[0]);
        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            Action<long, string> onActEnd = m_onActEnd;
            m_onActEnd = null;
            if (m_bAutoEnd)
                GotoBrotherState((int)LSEntityStateDef.Locomotion_stand);
            if (onActEnd != null)
                onActEnd(Parent.BuddyID, ActingName);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSEntityState_SkillAction o = other as LSEntityState_SkillAction;
            if (o != null)
            {
                m_bAutoEnd = o.m_bAutoEnd;
                m_onActEnd = o.m_onActEnd;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
