/*
 * Holds the PvP scene's two sub-states, ready and normal, creating both through the scene state
 * factory at init and starting in ready; the ready state later moves itself to normal. The other
 * lifecycle overrides only call the base.
 */
namespace BattleLogic
{
    public class LSPVPSceneMainState : LSState
    {
        public LSPVPSceneMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PVP_READY, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PVP_NORMAL, this));
            base.OnStateInit();

            SetSubState((int)StateType.SST_PVP_READY);
        }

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

        /// <summary>
        /// Has no fields of its own to copy, so the type check does nothing and the base and
        /// Overwrite_Custom do all the copying.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSPVPSceneMainState)
            {
                var otherState = other as LSPVPSceneMainState;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
