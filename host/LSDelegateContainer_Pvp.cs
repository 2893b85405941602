using System;
using BattleLogic;

namespace Host
{
    /// <summary>
    /// The client's part of a PvP-family battle (pvp, free fight, 2v2, tsports, kof, prelim, moba,
    /// offline pk, heroes war), hooked to the game delegate as the client's mode container
    /// (LSGame.delegateContainer): the fight clock starts and stops on the mode's ready and end
    /// hooks; the player AI switch becomes a Set_Player_AI logic command (robots fight by their AI);
    /// a judged result goes on as the client shows it (a free fight's pause action, a kof round
    /// over) and, once the match is over, as the client's report to the battle server
    /// (LSDelegateStatic.OnSendBattleInfo), whose pushed score notice goes to the fight record.
    /// </summary>
    public class LSDelegateContainer_Pvp : LSDelegateContainer
    {
        /// <summary>The free fight players whose back show the client has played.</summary>
        private readonly System.Collections.Generic.HashSet<long> m_backShown = new System.Collections.Generic.HashSet<long>();

        private LSDelegateContainer_Pvp(LSGame game)
            : base(game, game.GameDelegate, game.seedType)
        {
        }

        /// <summary>
        /// For a PvP-family battle: connects the client to its battle server (the stand-in, dealing
        /// the given server seed) and hooks the mode's delegate; call it after InitGameDelegate and
        /// before Init. Other modes get nothing.
        /// </summary>
        public static LSDelegateContainer_Pvp Attach(LSGame game, protocol.BattleSeedData serverSeed)
        {
            if (!IsPvpFamily((CopyAndSceneType)serverSeed.type))
                return null;
            long self = 0;
            foreach (protocol.PlayerSeedData player in serverSeed.players)
            {
                if (player.seat_index == serverSeed.self_seat_id)
                    self = player.player_guid;
            }
            RpcNet.Instance.Disconnect();
            protocol.BattleServer server = new protocol.BattleServer(serverSeed, self);
            server.Connect();
            game.seedType = (CopyAndSceneType)serverSeed.type;
            LSDelegateContainer_Pvp container = new LSDelegateContainer_Pvp(game);
            container.RegisterEvents();
            game.delegateContainer = container;
            return container;
        }

        public static bool IsPvpFamily(CopyAndSceneType type)
        {
            switch (type)
            {
                case CopyAndSceneType.pvp:
                case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:
                case CopyAndSceneType.tsports:
                case CopyAndSceneType.kof:
                case CopyAndSceneType.prelim:
                case CopyAndSceneType.moba:
                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.heroes_war:
                    return true;
            }
            return false;
        }

        public override void RegisterEvents()
        {
            gameDelegate.OnBeginFightClock += BeginFightClock;
            gameDelegate.OnEndFightClock += EndFightClock;
            gameDelegate.OnHandleFightResult += OnHandleFightResult;
            SetPlayerAIHook(true);
            if (gameDelegate is LSDelegate_Kof)
                ((LSDelegate_Kof)gameDelegate).OnChangePlayerEntity += ChangePlayerEntity;
            if (gameDelegate is LSDelegate_Moba)
                gameDelegate.OnGameOver += OnMobaGameOver;
            RpcNet.Instance.OnPush += OnPush;
        }

        public override void UnRegisterEvents()
        {
            gameDelegate.OnBeginFightClock -= BeginFightClock;
            gameDelegate.OnEndFightClock -= EndFightClock;
            gameDelegate.OnHandleFightResult -= OnHandleFightResult;
            SetPlayerAIHook(false);
            if (gameDelegate is LSDelegate_Kof)
                ((LSDelegate_Kof)gameDelegate).OnChangePlayerEntity -= ChangePlayerEntity;
            if (gameDelegate is LSDelegate_Moba)
                gameDelegate.OnGameOver -= OnMobaGameOver;
            RpcNet.Instance.OnPush -= OnPush;
        }

        /// <summary>
        /// Each lockstep frame: in a free fight's ready, a player holding its back pose (LST_BACK_LOOP)
        /// has its back show played by the client, which then tells the battle it is over
        /// (GMSG_T3_SNG_ACTION_OVER with the player's guid), once a player.
        /// </summary>
        public override void OnUpdate()
        {
            if (!(gameDelegate is LSDelegate_FreeFight || gameDelegate is LSDelegate_FreeFight_2v2))
                return;
            foreach (LSEntity player in game.Main_EntityWorld.EntityCollection.Player)
            {
                if (player.Behavior.StateMain.GetSubStateID() == LSStateID.LST_BACK_LOOP && m_backShown.Add(player.PlayerGUID))
                    game.ProcessGameMsg<long>(null, (int)GameData.GMsgID.GMSG_T3_SNG_ACTION_OVER, player.PlayerGUID);
            }
        }

        public override void OnEnd()
        {
            UnRegisterEvents();
            RpcNet.Instance.Disconnect();
        }

        private void BeginFightClock()
        {
            game.delegateStatic.BeginTimeClock();
        }

        private void EndFightClock()
        {
            game.delegateStatic.EndTimeClock();
        }

        /// <summary>The OnEnablePlayerAI hook of the mode's delegate, whichever it is.</summary>
        private void SetPlayerAIHook(bool add)
        {
            Action<bool> hook = SetPlayerAI;
            if (gameDelegate is LSDelegate_Pvp)
                ((LSDelegate_Pvp)gameDelegate).OnEnablePlayerAI = Hook(((LSDelegate_Pvp)gameDelegate).OnEnablePlayerAI, hook, add);
            else if (gameDelegate is LSDelegate_FreeFight)
                ((LSDelegate_FreeFight)gameDelegate).OnEnablePlayerAI = Hook(((LSDelegate_FreeFight)gameDelegate).OnEnablePlayerAI, hook, add);
            else if (gameDelegate is LSDelegate_FreeFight_2v2)
                ((LSDelegate_FreeFight_2v2)gameDelegate).OnEnablePlayerAI = Hook(((LSDelegate_FreeFight_2v2)gameDelegate).OnEnablePlayerAI, hook, add);
            else if (gameDelegate is LSDelegate_TSports)
                ((LSDelegate_TSports)gameDelegate).OnEnablePlayerAI = Hook(((LSDelegate_TSports)gameDelegate).OnEnablePlayerAI, hook, add);
            else if (gameDelegate is LSDelegate_Moba)
                ((LSDelegate_Moba)gameDelegate).OnEnablePlayerAI = Hook(((LSDelegate_Moba)gameDelegate).OnEnablePlayerAI, hook, add);
            else if (gameDelegate is LSDelegate_OfflinePk)
                ((LSDelegate_OfflinePk)gameDelegate).OnEnablePlayerAI = Hook(((LSDelegate_OfflinePk)gameDelegate).OnEnablePlayerAI, hook, add);
        }

        private static Action<bool> Hook(Action<bool> current, Action<bool> hook, bool add)
        {
            return add ? current + hook : current - hook;
        }

        /// <summary>
        /// The player AI switch of the mode (on when the fight starts, off at its end): a logic
        /// command for the next frame, which turns the robots' AI on (LSCommandManager.SetPlayerAI).
        /// </summary>
        private void SetPlayerAI(bool enable)
        {
            // A moba fight starts here (LSMobaScene_Normal): the game server's fight-start notice,
            // which its game events wait for, reaches the battle with it.
            if (enable && gameDelegate is LSDelegate_Moba)
                game.ProcessGameMsg(null, (int)eMsgID.eMsg_GS_NTF_Moba_FIGHT_START);
            ClientDelegates.SetPlayerAI(game, enable);
        }

        /// <summary>
        /// A result the mode's judge gave: a kof round that is not the last ends (the round-over
        /// show and the next fighters); a free fight that is over plays its pause action; a match
        /// that is over is reported to the battle server.
        /// </summary>
        private void OnHandleFightResult(LSEntityWorld entityWorld, sFightResult result)
        {
            if (entityWorld != null && !entityWorld.IsMainWorld())
                return;
            if (gameDelegate is LSDelegate_Kof && !result.allOver)
            {
                game.ProcessGameMsg(null, (int)GameData.GMsgID.GMSG_T3_KOF_ROUND_OVER);
                return;
            }
            if (!result.allOver)
                return;
            if (gameDelegate is LSDelegate_FreeFight || gameDelegate is LSDelegate_FreeFight_2v2)
            {
                FFGameOverType type = result.reson == eResultReason.eResultReason_TimeOver ? FFGameOverType.Time : FFGameOverType.Dead;
                game.ProcessGameMsg<FFGameOverType>(null, (int)GameData.GMsgID.GMSG_T3_FREEFIGHT_GAMEOVER, type);
            }
            game.delegateStatic.OnSendBattleInfo();
        }

        /// <summary>
        /// A moba match is decided by its own over condition (a tower falls, or the clock): the game
        /// server's fight-over notice reaches the battle and the client reports the match, with
        /// each player's moba log (LocalMoba3v3Log), to the battle server.
        /// </summary>
        private void OnMobaGameOver(LSGame.GameOverResult result)
        {
            game.ProcessGameMsg(null, (int)eMsgID.eMsg_GS_NTF_Moba_FIGHT_OVER);
            game.delegateStatic.OnSendBattleInfo();
        }

        /// <summary>
        /// Between two kof rounds, behind the closed curtain: the loser's player fights on with the
        /// replacer the judge named (its next living hero), which the round ready then brings in.
        /// </summary>
        private void ChangePlayerEntity()
        {
            sFightResult result = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();
            if (result.loser != null && result.replacer != null)
                result.loser.SwitchBrother.SwitchToBrotherTrue(result.replacer, false, true, false);
        }

        /// <summary>A notice the battle server pushed: the score notice goes to the fight record.</summary>
        private void OnPush(ProtoBuf.IExtensible notice)
        {
            protocol.G2CGetScoreNtf score = notice as protocol.G2CGetScoreNtf;
            if (score != null)
                game.Main_EntityWorld.MatchFightRecord.OnGetScoreNtf(score);
        }
    }
}
