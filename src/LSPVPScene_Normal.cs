/*
 * Runs the fighting phase of a PvP scene. On begin it enables player AI and the fight control UI,
 * and schedules a next-frame command that sets IsSameDir on every player. Each update then watches
 * for a pushed server score and turns it into a single GameOver message, which LSPvpCopyMainState
 * answers by going to its slow camera state.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    public class LSPVPScene_Normal : LSState 
    {
        public LSPVPScene_Normal(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // Needs game.GameDelegate to be an LSDelegate_Pvp; with another delegate type the
            // as-cast gives null.
            if ((game.GameDelegate as LSDelegate_Pvp).OnEnablePlayerAI != null)
            {
                (game.GameDelegate as LSDelegate_Pvp).OnEnablePlayerAI(true);
            }
            if (game.GameDelegate.OnReqShowFightContrlUI != null)
            {
                game.GameDelegate.OnReqShowFightContrlUI();
            }

            libLockstep.LogicCommand cmd = new libLockstep.LogicCommand();
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_SameDir;
            game.ProcessGameMsg<libLockstep.LogicCommand>((int)DgMsgID.OnLogicCommand, cmd);
        }

        /// <summary>
        /// Null slots in the player list are skipped.
        /// </summary>
        public void OnLogicCommand_SameDir(LSEntityWorld entityWorld, object[] args = null)
        {
            List<LSEntity> players = entityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i] == null)
                    continue;
                players[i].BehaviorData.IsSameDir = true;
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The flag is cleared before sending GameOver so one server push yields one message;
            // both entity arguments are null.
            if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
            {
                game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage = false;
                game.ProcessGameMsg<LSEntity, LSEntity>((int)DgMsgID.GameOver, null, null);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSPVPScene_Normal)
            {
                var otherState = other as LSPVPScene_Normal;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
