/*
 * Scene main state machine for offline PK. It adds the ready and normal sub-states and starts in
 * ready, which switches to normal on its own when its fight-begin countdown ends.
 */
namespace BattleLogic
{
    public class LSOfflinePkSceneMainState : LSState
    {
        public LSOfflinePkSceneMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            // SetSubState below needs the ready sub-state to be added first.
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_OFFLINEPK_READY, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_OFFLINEPK_NORMAL, this));

            base.OnStateInit();
            SetSubState((int)LSStateID.STATE_OFFLINEPK_SCENE_READY);
        }

        protected override void OnStateBegin(System.Object[] parameter)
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

        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            // No fields to copy; only the base and custom overwrite run.
            if ((object)obj is LSOfflinePkSceneMainState)
            {
                LSOfflinePkSceneMainState ref_comp = obj as LSOfflinePkSceneMainState;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
