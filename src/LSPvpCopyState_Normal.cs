/*
 * Defines the PvP copy's normal sub-state, the one LSPvpCopyMainState starts in. Every override
 * only calls the base, so it adds no behaviour and leaves moving on to the parent's GameOver
 * handling.
 */
namespace BattleLogic
{
    //==================================== LSPvpCopyState_Normal ====================================
    public class LSPvpCopyState_Normal : LSCopyState
    {
        public LSPvpCopyState_Normal(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null) { }

        protected override void OnStateInit() { base.OnStateInit(); }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
    }//end of LSPvpCopyState_Normal
}
