/*
 * Root state of a newbie copy, created by LSNewbieCopyLogic. It holds four sub-states (none,
 * newbie normal, PVM room loading and pause action) and starts in CST_NONE. Frame messages move it
 * between them: FT_GOTO_COPY_STATE switches to any sub-state, FM_PVM_OVER enters the pause action
 * as a death ending, and FM_PAUSEACTION_CAMERAEND reports the stage as finished through
 * LSDelegate_NewBie.
 */
using GameData;

namespace BattleLogic
{
    public class LSNewbieCopyMainState : LSState
    {
        public LSNewbieCopyMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            this.AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_NONE, this));
            this.AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_NEWBIE_NORMAL, this));
            this.AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PVM_ROOMLOADING, this));
            this.AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_PAUSEACTION, this));

            base.OnStateInit();
            this.SetSubState((int)LSCopyStateType.CST_NONE);

            RegisterMsg<LSEntity, LSEntity>(FrameMsgType.FM_PVM_OVER, this.OnGameOver);

            RegisterMsg<int,object[]>(FrameMsgType.FT_GOTO_COPY_STATE, this.OnGotoCopySubState);

            RegisterMsg<LSPauseActionParam>(FrameMsgType.FM_PAUSEACTION_CAMERAEND, this.OnPauseActionCameraEnd);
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

        public void OnGotoCopySubState(int state, object[] parameter)
        {
            this.GotoSubState(state, parameter);
        }

        /// <summary>
        /// The ending is always treated as a death with no boss, whatever entity arrives in
        /// deadBoss.
        /// </summary>
        public void OnGameOver(LSEntity deadBoss, object args = null)
        {
            GotoPauseAction(FFGameOverType.Dead, false);
        }

        private void GotoPauseAction(FFGameOverType type, bool hasBoss)
        {
            // The parameter tells the pause-action sub-state to show the screen effect but no UI
            // tip. It travels as the only element of the sub-state's parameter array.
            LSPauseActionParam param = new LSPauseActionParam();
            param.type = type;
            param.showScreenEffect = true;
            param.showUITip = false;
            param.hasBoss = hasBoss;
            this.GotoSubState((int)LSCopyStateType.CST_PAUSEACTION, new object[] { param });
        }

        public void OnPauseActionCameraEnd(LSPauseActionParam param)
        {
            // Stage completion is raised through LSDelegate_NewBie, so the game's delegate must be
            // of that type when this message arrives.
            var gameDelegate = game.GameDelegate as LSDelegate_NewBie;

            if (gameDelegate.OnNewbie_StageOk != null)
            {
                gameDelegate.OnNewbie_StageOk();
            }

        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            LSNewbieCopyMainState otherState = null;
            if (other is LSNewbieCopyMainState)
            {
                otherState = (other as LSNewbieCopyMainState);
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
