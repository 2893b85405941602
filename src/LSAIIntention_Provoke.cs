using GameData;
using BehaviourData;

namespace BattleLogic
{
    /// <summary>
    /// The taunt of a monster whose approach ended far from its target (Approach: the
    /// _provokeProp roll passed and the target is _provokeDis or farther away). It faces the
    /// target and plays its taunt acting "Tiaoxin_01", as the boss's OnUseProvoke does; the acting
    /// state goes back to standing when the taunt is over, and the AI waits meanwhile (it runs only
    /// while its entity stands). Then the monster rushes its target: the assault, the brother that
    /// goes for a far target. With no target left it goes back to Idle.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_Provoke : LSAIState
    {
        private const string PROVOKE_ACT = "Tiaoxin_01";

        public LSAIIntention_Provoke()
        {
        }

        public LSAIIntention_Provoke(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            AISystem.FaceTarget(true);
            Parent.Behavior.DoAction(PROVOKE_ACT, true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LSEntity target = AISystem.GetTarget();
            if ((target != null && target.Attribute.IsAlive) || AISystem.RegisterTarget())
                GotoBrotherState((int)LSAI_IState.Assault);
            else
                AISystem.IntentionState.GotoSubState((int)LSAI_IState.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
