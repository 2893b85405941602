/*
 * Top-level MOBA copy state that runs the end-of-battle chain. It starts in the normal sub-state;
 * a BATTLE_END message moves it to the slow camera, MSG_SLOW_END to end-showing, and
 * MSG_END_SHOWING_END to scoring. Each handler just switches the sub-state.
 */
using GameData;

namespace BattleLogic
{
    public class LSMobaCopyMainState : LSState
    {

        public LSMobaCopyMainState(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            // All four sub-states must exist before SetSubState and the handlers below select them
            // by type.
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_MOBA_NORMAL, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_MOBA_ENDSHOWING, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_MOBA_SCORE, this));
            base.OnStateInit();
            SetSubState((int)LSCopyStateType.CST_MOBA_NORMAL);

            RegisterMsg<LSEntity, LSEntity>((int)LSMsgType.MSG_TYPE_BATTLE_END, OnGameOver);
            RegisterMsg((int)LSStateMsgType.MSG_SLOW_END, OnSlowCameraEnd);
            RegisterMsg((int)LSStateMsgType.MSG_END_SHOWING_END, OnEndShowingEnd);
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
        /// Both arguments are ignored, so any battle end, whoever died, starts the same slow-camera
        /// step.
        /// </summary>
        public void OnGameOver(LSEntity DeadTag = null, object args = null)
        {
            GotoSubState((int)LSCopyStateType.CST_SLOWCAMERA);
        }

        public void OnSlowCameraEnd()
        {
            GotoSubState((int)LSCopyStateType.CST_MOBA_ENDSHOWING);
        }

        /// <summary>
        /// LSMobaCopyState_EndShowing throws this message up once its sequence finishes.
        /// </summary>
        public void OnEndShowingEnd()
        {
            GotoSubState((int)LSCopyStateType.CST_MOBA_SCORE);
        }

        /// <summary>
        /// There are no fields of its own to copy. After the already-overwritten check, only the
        /// base and custom overwrites run.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            
            if (other is LSMobaCopyMainState)
            {
                LSMobaCopyMainState o = other as LSMobaCopyMainState;
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
