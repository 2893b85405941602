/*
 * Normal fight phase for this mode. On entry it enables player AI through the mode delegate,
 * requests the fight control UI, and queues a next-frame logic command that sets IsSameDir on
 * every player. Each update forwards a pending server score push as message 175.
 */
using AbstractVisual;
using GameData;

namespace BattleLogic
{
    public class LSTSportsScene_Normal : LSState
    {
        public LSTSportsScene_Normal(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(params object[] parameter)
        {
            base.OnStateBegin(parameter);
            // The cast requires the game delegate to be an LSDelegate_TSports; any other delegate
            // type throws InvalidCastException here.
            if (((LSDelegate_TSports)game.GameDelegate).OnEnablePlayerAI != null)
            {
                ((LSDelegate_TSports)game.GameDelegate).OnEnablePlayerAI(true);
            }
            if (game.GameDelegate.OnReqShowFightContrlUI != null)
            {
                game.GameDelegate.OnReqShowFightContrlUI();
            }

            LogicCommand cmd = new LogicCommand();
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_SameDir;
            game.ProcessGameMsg<LogicCommand>(null, 264, cmd);
        }

        /// <summary>
        /// Called by the logic command on its execute frame, against the entity world it is given.
        /// </summary>
        public void OnLogicCommand_SameDir(LSEntityWorld entityWorld, object[] args = null)
        {
            var list = entityWorld.EntityCollection.Player;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].BehaviorData.IsSameDir = true;
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The flag is cleared before the message is sent, so each push is forwarded only once.
            if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
            {
                game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage = false;
                game.ProcessGameMsg<LSEntity, LSEntity>(null, 175, null, null);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSTSportsScene_Normal t1 = other as LSTSportsScene_Normal;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
