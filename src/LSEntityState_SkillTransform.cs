using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The state a skill logic hands the entity to when its skill is over and the entity goes back
    /// to its plain states (the jump attack, once its landing acting has ended or when its acting
    /// cannot play): it moves on to Idle at once, which itself sends a character still in the air
    /// on to Fall.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityState_SkillTransform : LSEntityState
    {
        public LSEntityState_SkillTransform() : base()
        {
        }

        public LSEntityState_SkillTransform(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            GotoBrotherState((int)LSEntityStateType.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
