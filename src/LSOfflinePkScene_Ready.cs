/*
 * Ready state of an offline PK scene. OnStateBegin places the camera, raises OnRefreshPlayerEnter
 * (which the scene logic answers by bringing players in) and blocks input and touch. The first
 * LSMSG_RefreshPlayerEnterFinished message then starts the fight-begin animation. OnUpdate counts
 * COUNT_DOWN_TIME frames, then starts the fight clock and moves to the normal state.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
    public class LSOfflinePkScene_Ready : LSState
    {
        private enum ReadyState
        {
            hero_enter = 0,
            fightBegin_anime = 1,
            finished = 2,
        }

        /// <summary>
        /// Starts as finished so OnUpdate does nothing before the first OnStateBegin.
        /// </summary>
        private ReadyState state = ReadyState.finished;

        /// <summary>
        /// A rate of 30 gives 60 frames, counted from the first finish message.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = (2 * Config.FRAME_RATE);     //数值飞入总时间
        private int elapseTime = 0; //数值飞入时间

        public LSOfflinePkScene_Ready(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            this.RegisterMsg<long>(MsgIDSpace.LSMSG_RefreshPlayerEnterFinished, OnHeroEnterFinished);
        }

        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);

            this.elapseTime = COUNT_DOWN_TIME;
            this.state = ReadyState.hero_enter;
            game.delegateStatic.InitCameraPos();

            if (game.GameDelegate.OnRefreshPlayerEnter != null)
            {
                game.GameDelegate.OnRefreshPlayerEnter();
            }

            game.EnableInputCommand = false;
            //屏蔽触屏点击
            game.delegateStatic.OnEnableTouch(false);

            game.ResetKeyBoardKeyUp();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            // Input commands stay off after this state; only touch is turned back on here.
            game.EnableInputCommand = false;
            game.delegateStatic.OnEnableTouch(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (this.state == ReadyState.fightBegin_anime)
            {
                if (this.elapseTime > 0)
                {
                    --this.elapseTime;

                    if (this.elapseTime == 0)
                    {
                        //发送显示UI消息
                        if (game.GameDelegate.OnBeginFightClock != null)
                        {
                            game.GameDelegate.OnBeginFightClock();
                        }

                        GotoBrotherState((int)LSStateID.STATE_OFFLINEPK_SCENE_NORMAL);
                    }
                }
            }
        }

        public void OnHeroEnterFinished(long playerGuid)
        {
            // Only the first finish message counts; later ones return here, so the animation plays
            // once per entry.
            if (this.state == ReadyState.fightBegin_anime)
            {
                return;
            }

            this.state = ReadyState.fightBegin_anime;

            game.delegateStatic.OnHideAllPanel();

            if ((game.GameDelegate as LSDelegate_OfflinePk).OnPlayFightBeginAnimtion != null)
            {
                (game.GameDelegate as LSDelegate_OfflinePk).OnPlayFightBeginAnimtion();
            }
        }

        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            if ((object)obj is LSOfflinePkScene_Ready)
            {
                LSOfflinePkScene_Ready ref_comp = obj as LSOfflinePkScene_Ready;
                // Copies the phase and the remaining frames so the copy resumes the same
                // countdown.
                this.state = ref_comp.state;
                this.elapseTime = ref_comp.elapseTime;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
