using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A hero waiting in place (EST_PVM_WAIT): the team scene puts its heroes in it at the start of
    /// a stage's entrance (LSTeamSceneLogic.OnRefreshPlayerEnter) and the team-sports end showing its
    /// winners and losers. The hero stands in its idle acting and takes no keys; once its entrance
    /// is done (its entrance state machine waits in Ready, as LSHeroEntranceMainState leaves it when
    /// the hero has entered) it is back in Idle.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityState_PvmWait : LSEntityState
    {
        public LSEntityState_PvmWait() { }

        public LSEntityState_PvmWait(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            XplActTemplate.StructActTemplate acting = BehaviorData.GetActiveActing("Idle");
            if (acting != null)
                Behavior.PlayAct(acting, false, 0, false);
        }

        /// <summary>The idle acting loops; its end does not leave the wait.</summary>
        public override void OnActingNormalEnd(string strName)
        {
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LSState entrance = Behavior.StateEntrance;
            if (entrance != null && entrance.CurSubState != null && entrance.CurSubState.StateID == (int)LSEntityEntranceStateType.Ready)
                GotoBrotherState((int)LSEntityStateType.Idle);
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
