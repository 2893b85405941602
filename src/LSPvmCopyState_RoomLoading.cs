/*
 * Shows the room loading UI on entry and hides it on exit; after a short frame countdown it asks a
 * newbie game delegate to go to the next scene.
 */
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 房间加载界面
    /// </summary>
    public class LSPvmCopyState_RoomLoading : LSCopyState
    {
        /// <summary>
        /// 动画播放时间
        /// </summary>
        private readonly int ANIMATION_TIME = LSDefine.LS_FRAME_RATE / 5;

        private int elapseTime = 0;

        public LSPvmCopyState_RoomLoading(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // ANIMATION_TIME is LS_FRAME_RATE / 5 in integer division, e.g. 20 / 5 = 4 frames;
            // below 5 it is 0 and OnUpdate never fires the callback.
            elapseTime = ANIMATION_TIME;
            if (game.GameDelegate.OnReqShowRoomLoadingUI != null)
            {
                game.GameDelegate.OnReqShowRoomLoadingUI();
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            if (game.GameDelegate.OnReqHideRoomLoadingUI != null)
            {
                game.GameDelegate.OnReqHideRoomLoadingUI();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (elapseTime > 0)
            {
                elapseTime--;

                // Fires once, on the update that brings the count to zero (the 4th with a count of
                // 4), and only when the game delegate is an LSDelegate_NewBie with a handler set.
                if (elapseTime <= 0)
                {
                    LSDelegate_NewBie ds = game.GameDelegate as LSDelegate_NewBie;
                    if (ds != null && ds.OnNewbie_GoToNextScene != null)
                    {
                        ds.OnNewbie_GoToNextScene();
                    }
                }
            }
        }
    }
}
