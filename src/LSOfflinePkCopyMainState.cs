/*
 * Top state machine of an offline PK copy. It holds the normal, slow camera, end showing and score
 * sub-states and starts in normal. Messages move it on: the slow camera end leads to the end show,
 * and the end show's end leads to the score. A server score push, or the after-slow-camera
 * message, jumps straight to scoring through OnGameOver.
 */
using System.Collections.Generic;
using libLockstep;

namespace BattleLogic
{
    public class LSOfflinePkCopyMainState : LSState
    {
        public LSOfflinePkCopyMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_OFFLINEPK_NORMAL, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_OFFLINEPK_ENDSHOWING, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_OFFLINEPK_SCORE, this));

            base.OnStateInit();
            SetSubState((int)LSStateID.STATE_OFFLINEPK_COPY_NORMAL);
            // This message carries two entities, which the defaulted parameters of OnGameOver
            // accept; the same method is also called with no arguments from OnUpdate.
            RegisterMsg<LSEntity, LSEntity>(MsgIDSpace.LSMSG_ToNextAfterSlowCameraEnd, OnGameOver);
            RegisterMsg(MsgIDSpace.LSMSG_SlowCameraEnd, OnSlowCameraEnd);
            RegisterMsg(MsgIDSpace.LSMSG_EndShowEnd, OnEndShowingEnd);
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

            if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
            {
                // Cleared before OnGameOver so that one server push ends the game once.
                game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage = false;
                OnGameOver();
            }
        }

        /// <summary>
        /// Switches to the score sub-state, then stops ground picking and sends EME_EndStateEnd to
        /// each entity in the player list. Both arguments are ignored.
        /// </summary>
        public void OnGameOver(LSEntity DeadTag = null, System.Object args = null)
        {
            GotoSubState((int)LSStateID.STATE_OFFLINEPK_SCORE);
            List<LSEntity> playerList = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < playerList.Count; i++)
            {
                playerList[i].BehaviorData.EnableGroundPick = false;
                playerList[i].ProcessMsg((int)EntityMsgID.EME_EndStateEnd);
            }
        }

        /// <summary>
        /// The ONLINEPK names of these targets carry the ids of the OFFLINEPK sub-states added in
        /// init (LSStateID), so they reach the end show and the score.
        /// </summary>
        public void OnSlowCameraEnd()
        {
            GotoSubState((int)LSStateID.STATE_ONLINEPK_COPY_ENDSHOWING);
        }

        public void OnEndShowingEnd()
        {
            GotoSubState((int)LSStateID.STATE_ONLINEPK_COPY_SCORE);
        }

        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            // No fields to copy; only the base and custom overwrite run.
            if ((object)obj is LSOfflinePkCopyMainState)
            {
                LSOfflinePkCopyMainState ref_comp = obj as LSOfflinePkCopyMainState;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
