using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// A hero has entered the scene (HeroEnterFinish): the local player's input, which a vehicle
    /// entrance or exit turned off (LSHeroEntranceState_Vehicle), is on again, the scene's ready
    /// state is told (DgMsgID.HeroEnterFinished with the buddy id, as a direct entry tells it,
    /// LSDelegateStatic.ActiveEntityEnter; the kof round ready waits for its replacer's) and the hero
    /// waits in Ready. A hero held in EST_PVM_WAIT while it entered (a team copy's stage,
    /// LSTeamSceneLogic.OnRefreshPlayerEnter) stands in Idle again.
    /// </summary>
    [Snapshot]
    public class LSHeroEntranceState_EnterFinish : LSEntityEntranceState
    {
        public LSHeroEntranceState_EnterFinish()
        {
        }

        public LSHeroEntranceState_EnterFinish(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (Parent.IsLocalPlayer)
                game.EntranceInputState = true;
            if (Parent.Behavior.StateMain.GetCurrentChildStateID() == GameData.LSEntityStateType.EST_PVM_WAIT)
                Parent.Behavior.StateMain.GotoSubState((int)GameData.LSEntityStateType.Idle);
            game.ProcessGameMsg<long>(Parent.EntityWorld, (int)DgMsgID.HeroEnterFinished, Parent.BuddyID);
            GotoBrotherState((int)LSEntityEntranceStateType.Ready);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
