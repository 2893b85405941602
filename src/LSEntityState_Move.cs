using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Run state (LSEntityStateType.Move, also entered as Run): the character runs along the
    /// joystick direction at its RunSpeed each frame, playing its "Run" acting, until the stick is
    /// let go (back to Idle) or a skill takes over. parameter[0], when given, is the direction, of
    /// length 10000 as LSCommandHandler makes it.
    /// </summary>
    [Snapshot]
    public class LSEntityState_Move : LSEntityState
    {
        private LSVector m_dir = LSVector.Zero;

        public LSEntityState_Move() : base()
        {
        }

        public LSEntityState_Move(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            m_dir = parameter != null && parameter.Length > 0 && parameter[0] is LSVector ? (LSVector)parameter[0] : LSVector.Zero;
            XplActTemplate.StructActTemplate acting = BehaviorData.GetActiveActing("Run");
            if (acting != null)
                Behavior.PlayAct(acting, false, 0, false);
            Run();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Run();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            Parent.Transform.StopPhysicalTranslate();
        }

        /// <summary>
        /// The keys as Idle takes them: Attack and Dodge leave the run (a skill key goes to the skill, which may be
        /// used while running, its template's m_bRunningUse).
        /// </summary>
        public override void OnKeyDown(InputKeyDefine input)
        {
            if (InputKeyDefine.Attack == input)
                GotoBrotherState((int)eLSEntityStateType.Attack);
            else if (InputKeyDefine.Dodge == input)
                GotoBrotherState((int)eLSEntityStateType.Roll);
        }

        /// <summary>
        /// A new stick direction turns the run; a released stick (zero) or a halted entity stops it.
        /// </summary>
        public override void DirectInput(LSVector dir, bool bIsRun)
        {
            m_dir = dir;
            Run();
        }

        /// <summary>
        /// Sets this frame's velocity, dir * RunSpeed / 10000 on x and z (as LSSkillLogicStorage
        /// moves), facing the way it runs; goes back to Idle when there is nowhere to run.
        /// </summary>
        private void Run()
        {
            if (m_dir == LSVector.Zero || Parent.Behavior.Halt)
            {
                GotoBrotherState((int)eLSEntityStateType.Idle);
                return;
            }
            LSVector vel = Parent.Transform.Vel;
            vel.x = m_dir.x * Parent.Attribute.RunSpeed.x / 10000;
            vel.z = m_dir.z * Parent.Attribute.RunSpeed.z / 10000;
            Parent.Transform.SetVelAndDir(vel, true);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityState_Move)
                m_dir = (other as LSEntityState_Move).m_dir;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
