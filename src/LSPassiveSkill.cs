using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// A passive skill: it is learned and levelled like the others but never cast; its buffs are
    /// collected by LSSkill when the skill is added.
    /// </summary>
    [Snapshot]
    public class LSPassiveSkill : LSBaseSkill
    {
        public LSPassiveSkill() : base() { }

        public LSPassiveSkill(LSEntityWorld entityWorld) : base(entityWorld) { }

        public override bool ForceUse()
        {
            return false;
        }

        public override bool DoUse()
        {
            return false;
        }

        public override bool DoUse(LSEntity entity)
        {
            return false;
        }
    }
}
