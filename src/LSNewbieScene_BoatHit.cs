/*
 * Frame-counted boat-hit scene sequence for the newbie stage. OnStateBegin starts the scene music
 * and arms the sequence, then each OnUpdate moves aniState from beginSceneAnimation through
 * sceneAnimationing and endSceneAnimation to finish. Each timed phase counts lockstep frames down,
 * and the LSDelegate_NewBie callbacks are raised at the phase changes. Overwrite copies the
 * counter and phase so another instance resumes at the same frame.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSNewbieScene_BoatHit : LSState
    {
        private enum AnimtionState
        {
            none = 0,
            beginSceneAnimation = 1,
            sceneAnimationing = 2,
            endSceneAnimation = 3,
            finish = 4,
        }

        /// <summary>
        /// Both lengths are in frames, 7 seconds and half a second times Config.FRAME_RATE, and the
        /// cast truncates: a rate of 25 gives 175 and 12.
        /// </summary>
        private readonly int ANIMATION_TIME = (7 * Config.FRAME_RATE);
        private readonly int WAIT_TIME = (int)(0.5 * Config.FRAME_RATE);
        private int elapseTime = 0;
        private AnimtionState aniState = AnimtionState.none;

        public LSNewbieScene_BoatHit(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);

            game.CurScene.SceneVisual.PlaySceneBGM();
            aniState = AnimtionState.beginSceneAnimation;

            if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_StartSceneAnimation != null)
            {
                (game.GameDelegate as LSDelegate_NewBie).OnNewbie_StartSceneAnimation();
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // finish is terminal, so later updates do nothing.
            if (aniState == AnimtionState.finish)
            {
                return;
            }

            // The phase checks are not else-linked, so a phase set here is handled again further
            // down in the same update, and the first countdown step happens on this frame.
            if (aniState == AnimtionState.beginSceneAnimation)
            {
                aniState = AnimtionState.sceneAnimationing;
                elapseTime = ANIMATION_TIME;

                if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_StartSceneAnimation != null)
                {
                    (game.GameDelegate as LSDelegate_NewBie).OnNewbie_StartSceneAnimation();
                }
            }

            // With ANIMATION_TIME at 210 (rate 30), the end callback fires on the 210th update,
            // counting the one that armed the countdown.
            if (aniState == AnimtionState.sceneAnimationing)
            {
                if (elapseTime > 0)
                {
                    --elapseTime;
                    if (elapseTime == 0)
                    {
                        aniState = AnimtionState.endSceneAnimation;
                        elapseTime = WAIT_TIME;

                        if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_EndSceneAnimation != null)
                        {
                            (game.GameDelegate as LSDelegate_NewBie).OnNewbie_EndSceneAnimation();
                        }
                    }
                }
            }

            // Same fall-through: the update that enters this phase already takes its first wait
            // frame.
            if (aniState == AnimtionState.endSceneAnimation)
            {
                if (elapseTime > 0)
                {
                    --elapseTime;

                    if (elapseTime <= 0)
                    {
                        aniState = AnimtionState.finish;
                        // The music stop and the loading callback both run only when this callback
                        // is assigned.
                        if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_OnEnterRoomLoadingState != null)
                        {
                            game.CurScene.SceneVisual.StopSceneBGM();
                            (game.GameDelegate as LSDelegate_NewBie).OnNewbie_OnEnterRoomLoadingState();

                        }
                        return;
                    }
                }
            }
        }

        public override void Overwrite(LSState other)
        {
            // Copies the frame counter and phase from another instance of this type, and returns
            // at once when LSBase.HasOverwrite(this) is true.
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            if ((object)obj is LSNewbieScene_BoatHit)
            {
                LSNewbieScene_BoatHit ref_comp = obj as LSNewbieScene_BoatHit;
                this.elapseTime = ref_comp.elapseTime;
                this.aniState = ref_comp.aniState;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
