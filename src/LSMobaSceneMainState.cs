/*
 * Top-level scene state for a MOBA match. On init it registers a ready sub-state and a normal
 * sub-state through LSSceneStateFactory and starts in the ready one, which hands over to normal by
 * itself. Overwrite adds no fields of its own and defers to the base class and Overwrite_Custom.
 */
using GameData;

namespace BattleLogic
{
    public class LSMobaSceneMainState : LSState
    {
        public LSMobaSceneMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            // Sub-states are added before base.OnStateInit runs, and the starting sub-state is
            // chosen only after it.
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_MOBA_READY, this));
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_MOBA_NORMAL, this));
            base.OnStateInit();
            this.SetSubState((int) LSSceneStateType.SST_MOBA_READY);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            LSMobaSceneMainState otherState = null;
            if (other is LSMobaSceneMainState)
            {
                otherState = (other as LSMobaSceneMainState);
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
