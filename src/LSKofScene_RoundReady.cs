/*
 * Sets up the next Kof round after a swap. OnStateBegin places the previous winner, idle and
 * visible, at its camp's name-position start, and enters the replacer hidden, disabled and with AI
 * off. When the replacer's entering-finished message arrives, the curtain opens for one second's
 * worth of frames. Then the replacer appears, the round counter rises and OnRoundReadyGo fires,
 * and a two-second countdown ends by showing the fight UI, moving to the normal sub-state and
 * sending ROUND_READY_FINISH. Input and touch stay locked until the state ends.
 */
using GameData;
using libLockstep;
using UnityEngine;

namespace BattleLogic
{
    using Entrance = GameData.EntranceParam;
    public class LSKofScene_RoundReady : LSState
    {
        private enum RoundReadyState
        {
            none,
            curtain_close,
            loser_enter,
            curtain_open,
            ready_go,
            finished
        }

        private eCampKind winCamp;
        private eCampKind replacerCamp;
        private int winTeamID;
        private int replacerTeamID;
        /// <summary>
        /// Current phase of the sequence. OnUpdate only counts down in curtain_open and ready_go,
        /// so the other phases wait on the entering-finished message.
        /// </summary>
        private RoundReadyState state = RoundReadyState.none;
        private readonly int CURTAIN_TIME = libLockstep.Config.FRAME_RATE;
        private readonly int READY_GO_TIME = 2 * libLockstep.Config.FRAME_RATE;
        private int elapseTime = 0;
        private LSEntity winner = null;
        private LSEntity replacer = null;

        public LSKofScene_RoundReady(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<long>((int)LSSceneMsgType.MSG_SCENE_AUDIENCE_ENTER_FINISHED, OnHeroEnterFinished);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            state = RoundReadyState.curtain_close;
            game.delegateStatic.InitCameraPos();
            game.EnableInputCommand = false;
            game.delegateStatic.OnEnableTouch(false);
            sFightResult fr = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();
            winner = fr.winner;
            replacer = fr.replacer;
            // If the winner or replacer is missing, the state stays at curtain_close, a phase that
            // OnUpdate never advances.
            if (winner == null || replacer == null)
            {
                LSLog.LogFilterError(LSLogTag.Copy, "LSKofScene_RoundReady => winner or replacer is null");
                return;
            }

            //win
            winCamp = (eCampKind)winner.Camp;
            winTeamID = winner.TeamID;
            replacerCamp = (eCampKind)replacer.Camp;
            replacerTeamID = replacer.TeamID;
            winner.SetRender(true);
            winner.Enable = true;
            // When there is no name position for the winner's camp and team, the winner keeps its
            // current position, facing and action.
            NamePositionInfo namePos = game.CurScene.GetNamePositionInfo(winCamp, winTeamID);
            if (namePos != null)
            {
                Entrance s = new Entrance(namePos.param);
                winner.Transform.SetPos(s.GetStartPos());
                winner.Transform.FaceRight = namePos.bFaceRight;
                winner.Behavior.StateMain.GotoSubState((int)state_main_sub.state_main_idle);
            }

            //loser
            state = RoundReadyState.loser_enter;
            game.delegateStatic.ActiveEntityEnter(replacer);
            replacer.AISystem.SetEnableAI(false);
            // The replacer stays hidden and disabled until the curtain has opened.
            replacer.SetRender(false);
            replacer.Enable = false;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            game.EnableInputCommand = true;
            game.delegateStatic.OnEnableTouch(true);
            winner = null;
            replacer = null;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (state == RoundReadyState.finished)
                return;

            if (state == RoundReadyState.curtain_open && elapseTime > 0)
            {
                elapseTime--;
                // When the curtain countdown hits zero, the ready-go block below runs on the same
                // frame. So at a frame rate of 30, the replacer appears on the 30th frame and the
                // fight starts 59 frames later, 89 frames in all.
                if (elapseTime == 0)
                {
                    state = RoundReadyState.ready_go;
                    elapseTime = READY_GO_TIME;
                    replacer.SetRender(true);
                    replacer.Enable = true;
                    // The round number rises only after the replacer is shown, and the new value
                    // is passed to OnRoundReadyGo.
                    game.Main_EntityWorld.MatchFightRecord.KofRound++;
                    game.delegateStatic.OnHideAllPanel();
                    LSDelegate_Kof d = game.GameDelegate as LSDelegate_Kof;
                    if (d.OnRoundReadyGo != null)
                    {
                        d.OnRoundReadyGo(game.Main_EntityWorld.MatchFightRecord.KofRound);
                    }
                }
            }

            if (state == RoundReadyState.ready_go && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 0)
                {
                    game.delegateStatic.OnCameraFollow(false, 8f);
                    if (game.GameDelegate.OnReqShowFightHeadUI != null)
                    {

                        game.GameDelegate.OnReqShowFightHeadUI();
                    }
                    if (game.GameDelegate.OnBeginFightClock != null)
                    {
                        game.GameDelegate.OnBeginFightClock();
                    }
                    game.delegateStatic.ShowFightControlUI();
                    GotoBrotherState((int)LSSceneStateType.SST_KOF_NORMAL);
                    game.ProcessGameMsg(null, (int)LSMsgType.MSG_TYPE_ROUND_READY_FINISH);
                }
            }
        }

        /// <summary>
        /// Only the replacer's own finished message opens the curtain. Messages for other entities
        /// are ignored, and so is any message after OnStateEnd has cleared replacer.
        /// </summary>
        public void OnHeroEnterFinished(long buddyID)
        {
            if (replacer != null && replacer.BuddyID == buddyID)
            {
                state = RoundReadyState.curtain_open;
                elapseTime = CURTAIN_TIME;
                LSDelegate_Kof d = game.GameDelegate as LSDelegate_Kof;
                if (d.OnCurtainPullOpen != null)
                {
                    d.OnCurtainPullOpen();
                }
            }
        }

        /// <summary>
        /// Copies the phase, countdown, camps, team IDs and both entities (the entities through
        /// SnapshotHelper), so a restored snapshot resumes at the same point.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSKofScene_RoundReady)
            {
                LSKofScene_RoundReady o = other as LSKofScene_RoundReady;
                state = o.state;
                elapseTime = o.elapseTime;
                winner = SnapshotHelper.Overwrite_LSEntity(winner, o.winner);
                replacer = SnapshotHelper.Overwrite_LSEntity(replacer, o.replacer);
                winCamp = o.winCamp;
                replacerCamp = o.replacerCamp;
                winTeamID = o.winTeamID;
                replacerTeamID = o.replacerTeamID;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
