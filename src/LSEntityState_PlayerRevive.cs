using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A hero's own revive (Player_Revive; LSCharStateMachineSub.SID_ReviveStart, eState_Child.STATE_OF_Revive):
    /// the team copy's paid revive (LSTeamReviveComp.GoldReviveSuccess) sends the fallen hero here, alive again,
    /// with where it revives (a living team mate's position, or where the last hero fell). It is put there and
    /// stands up as a hero a team mate revives does (its FuHuoQiShen acting), then stands in Idle, back in play;
    /// meanwhile it uses no item and revives no team mate. parameter[0]: the position (LSVector).
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityState_PlayerRevive : LSEntityState
    {
        public LSEntityState_PlayerRevive()
        {
        }

        public LSEntityState_PlayerRevive(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (parameter != null && parameter.Length > 0 && parameter[0] is LSVector)
                Parent.Transform.SetPos((LSVector)parameter[0], true);
            // Without a stand-up acting there is nothing to play, so the hero stands at once.
            if (BehaviorData.GetActiveActing("FuHuoQiShen") == null)
            {
                GotoBrotherState((int)LSEntityStateType.Idle);
                return;
            }
            Parent.Behavior.PlayActiveActing("FuHuoQiShen", false);
        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            GotoBrotherState((int)LSEntityStateType.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
