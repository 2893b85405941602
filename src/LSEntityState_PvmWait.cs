using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A hero waiting in place (EST_PVM_WAIT): the team scene puts its heroes in it at the start of
    /// a stage's entrance (LSTeamSceneLogic.OnRefreshPlayerEnter) and the team-sports end showing its
    /// winners and losers. The hero stands in its idle acting and takes no keys; a hero held here while
    /// it enters is back in Idle when its entrance finishes (LSHeroEntranceState_EnterFinish).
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

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
