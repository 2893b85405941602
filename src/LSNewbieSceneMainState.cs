/*
 * Root state of a newbie scene, created by LSNewbieSceneLogic. It registers six sub-states from
 * LSSceneStateFactory (none, copy name, story tell, boat hit, newbie ready and normal) and starts
 * in SST_NONE. It switches when an FT_GOTO_SCENE_STATE frame message names a target. Begin, end
 * and update add nothing beyond the base, and Overwrite defers to the base class and
 * Overwrite_Custom.
 */
using GameData;
using UnityEngine;

namespace BattleLogic
{
    public class LSNewbieSceneMainState : LSState
    {
        public LSNewbieSceneMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NONE, this));
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NEWBIE_COPYNAME, this));
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NEWBIE_STORYTELL, this));
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NEWBIE_BOATHIT, this));
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NEWBIE_READY, this));
            this.AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NORMAL, this));

            base.OnStateInit();
            this.SetSubState((int)LSSceneStateType.SST_NONE);

            RegisterMsg<int, object[]>(FrameMsgType.FT_GOTO_SCENE_STATE, this.OnGotoSceneSubState);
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
        /// The message's state id and parameters are passed unchanged to GotoSubState, so the id
        /// should be one of the LSSceneStateType values registered above.
        /// </summary>
        public void OnGotoSceneSubState(int state, object[] parameter)
        {
            this.GotoSubState(state, parameter);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            LSNewbieSceneMainState otherState = null;
            if (other is LSNewbieSceneMainState)
            {
                otherState = (other as LSNewbieSceneMainState);
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
