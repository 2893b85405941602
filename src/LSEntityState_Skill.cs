using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Skill state: the state a skill template's m_strStateID names (MoveSkill_Run and the other ids
    /// LSSkillLogicSystem.CreateSkillLogic gives a skill logic). LSActiveSkill enters it with the
    /// skill id as parameter[0]; the state hands everything to the entity's skill logic, which plays
    /// the skill's actings step by step and sends the entity back to stand when they are done. On
    /// leaving, the skill component hears EntityMsg.SkillStateEnd and clears the skill in use.
    /// </summary>
    [Snapshot]
    public class LSEntityState_Skill : LSEntityState
    {
        public LSEntityState_Skill() : base()
        {
        }

        public LSEntityState_Skill(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            Parent.SkillLogic.OnSkillBegin(parameter);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Parent.SkillLogic.Update();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            Parent.SkillLogic.OnSkillEnd();
            Parent.ProcessMsg((int)EntityMsg.SkillStateEnd);
        }

        public override void DirectInput(LSVector dir, bool bIsRun = true)
        {
            Parent.SkillLogic.DirectInput(dir);
        }

        public override void AIDirectInput(LSVector dir)
        {
            if (Parent.SkillLogic.curSkillLogicBase != null)
                Parent.SkillLogic.curSkillLogicBase.AIDirectInput(dir);
        }

        public override void OnKeyDown(InputKeyDefine input)
        {
            Parent.SkillLogic.OnKeyDown(input);
        }

        /// <summary>
        /// The skill logic hears the end of an acting from the acting itself, through
        /// LSSkillLogicComponent.BeginActingNormalEnd on its next update, so the state passes it on
        /// no further: a second telling would end a combo's next step as soon as it starts.
        /// </summary>
        public override void OnActingNormalEnd(string ActingName)
        {
        }

        public override void OnActingNormalSwitch(string ActingName)
        {
            if (Parent.SkillLogic.curSkillLogicBase != null)
                Parent.SkillLogic.curSkillLogicBase.OnActingNormalSwitch(ActingName);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
