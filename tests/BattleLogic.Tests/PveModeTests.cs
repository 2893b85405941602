using System;
using System.Collections.Generic;
using System.Linq;
using BattleLogic;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>
    /// The PvE modes run from their shipped seeds with the client's hooks (host ClientDelegates): each
    /// goes through its own copy and scene states to its result, and the settlement reaches the server
    /// stand-in's record.
    /// </summary>
    public class PveModeTests
    {
        /// <summary>What a run went through: the copy's and scene's state classes, and its end.</summary>
        private class Run
        {
            public readonly HashSet<string> States = new HashSet<string>();
            public readonly HashSet<int> Stages = new HashSet<int>();
            /// <summary>The lowest HP a monster had, and the heroes that have died.</summary>
            public long MinMonsterHp = long.MaxValue;
            public readonly HashSet<long> DeadHeroes = new HashSet<long>();
            public LSGame.GameOverResult Result = LSGame.GameOverResult.none;
            public LSGame Game;
            public Host.ClientDelegates Client;
        }

        /// <summary>
        /// Runs a shipped seed up to the frame limit or its end; at each listed frame the action runs
        /// before the frame (a key, the auto-fight button, a client button).
        /// </summary>
        private static Run RunSeed(string seed, int limit, params (int frame, Action<Run> act)[] script)
        {
            RpcNet.Instance.Sent.Clear();
            Run run = new Run();
            LSLocalFramework framework = Battle.Start(seedName: seed, client: game => run.Client = Host.ClientDelegates.Set(game));
            run.Game = framework.game;
            run.Game.GameDelegate.OnGameOver += result => run.Result = result;
            for (int i = 0; run.Result == LSGame.GameOverResult.none && run.Game.GameModel.CurFrameIndex < limit && i < limit + 300; i++)
            {
                foreach (var line in script.Where(l => l.frame == run.Game.GameModel.CurFrameIndex + 1))
                    line.act(run);
                framework.Update();
                framework.LateUpdate();
                run.Client.Update();
                Note(run, run.Game.gameLogicMgr.copyLogic, "copyState");
                Note(run, run.Game.gameLogicMgr.sceneLogic, "state");
                if (run.Game.CurScene != null)
                    run.Stages.Add(run.Game.CurScene.SceneID);
                foreach (LSEntity monster in run.Game.Main_EntityWorld.EntityCollection.Monsters)
                    run.MinMonsterHp = Math.Min(run.MinMonsterHp, monster.Attribute.GetHp());
                foreach (LSEntity hero in run.Game.Main_EntityWorld.EntityCollection.Player.Where(p => p.Attribute.IsDead))
                    run.DeadHeroes.Add(hero.BuddyID);
            }
            return run;
        }

        private static void Note(Run run, object logic, string field)
        {
            object state = logic == null ? null : logic.GetType().GetField(field,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(logic);
            for (LSState s = state as LSState; s != null; s = s.CurSubState)
                run.States.Add(s.GetType().Name);
        }

        private static Action<Run> AutoFight()
        {
            return run => Host.ClientDelegates.PressAutoFight(run.Game);
        }

        /// <summary>The run was won and went through each of the states.</summary>
        private static void AssertWonThrough(Run run, params string[] states)
        {
            Assert.Equal(LSGame.GameOverResult.win, run.Result);
            foreach (string state in states)
                Assert.Contains(state, run.States);
        }

        private static List<string> Sent()
        {
            return RpcNet.Instance.Sent.Select(r => r.method).ToList();
        }

        [Fact]
        public void PracticeTargetDoesNotDieAndTheDrillEndsWhenItsAiHitsTheHero()
        {
            Run run = RunSeed("practice", 700,
                (30, r => Battle.Stick(r.Game.lsFramework as LSLocalFramework, 180, 30)),
                (38, r => Battle.Stick(r.Game.lsFramework as LSLocalFramework, -1, 38)),
                (60, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Attack, 60))),
                (90, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Attack, 90))),
                (120, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Q, 120))),
                (160, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Attack, 160))),
                (190, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Attack, 190))),
                (220, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Attack, 220))),
                (250, r => r.Game.lsFramework.InputCommand(Battle.Press(InputKeyDefine.Attack, 250))),
                (300, r => r.Client.PressMonsterAi(300)));
            AssertWonThrough(run, "LSPVMScene_Normal", "LSCopyState_PauseAction", "LSPvmCopyState_Score");
            Assert.Equal(1, run.MinMonsterHp);
            Assert.DoesNotContain("CopyEntityDead", Sent());
            Assert.Contains("CopyBattleInfo", Sent());
        }

        /// <summary>
        /// The practice panel's button pressed before the hero enters the court (frame 0) stops the running target, and
        /// the court's stop adds no second pause: the press at 300 turns it on and the drill ends at 492. As the relay
        /// client a press at 5, made before the main world has the hero enter, finds the target stopped by the court when
        /// it runs and turns it on: the drill ends at 225, as the plain run of that script.
        /// </summary>
        [Fact]
        public void PracticeButtonPressedBeforeTheCourtStopsTheTargetDoesNotKeepItStopped()
        {
            Assert.Contains("---- result at frame 492 ----", Battle.RunHost("practice"));
            Assert.Contains("---- result at frame 225 ----", Battle.RunHost("practice practice_early", "--relay", "4"));
        }

        /// <summary>The battle has its seed's type from its start in every PvE mode (the practice court's, team copies' and pvm rules read it).</summary>
        [Fact]
        public void PveBattlesHaveTheirSeedsTypeFromTheStart()
        {
            foreach (var mode in new[] { ("practice", CopyAndSceneType.practice), ("team", CopyAndSceneType.team_normal), ("forest", CopyAndSceneType.pvm) })
                Assert.Equal(mode.Item2, Battle.Start(seedName: mode.Item1, client: game => Host.ClientDelegates.Set(game)).game.seedType);
        }

        [Fact]
        public void StandAloneStartsIdleThenWinsThroughSlowCameraAndScoreAndSettles()
        {
            Run run = RunSeed("stand_alone", 700, (5, AutoFight()));
            AssertWonThrough(run, "LSPVMScene_Normal", "LSCopyState_SlowCamera", "LSStandAloneCopyState_Score");
            Assert.Equal(new[] { "CopyEntityDead", "PassStage", "CopyBattleInfo" }, Sent());
            protocol.C2GBattleInfoRequest info = (protocol.C2GBattleInfoRequest)RpcNet.Instance.Sent.Last().request;
            Assert.Equal((int)run.Game.Main_EntityWorld.EntitySelf.Attribute.GetHp(), info.cur_hp);
            Assert.Single(info.report_info_list);
        }

        [Fact]
        public void NewbieGoesThroughItsShowsIntoTheFightAndPassesTheStage()
        {
            Run run = RunSeed("newbie", 700, (280, AutoFight()));
            AssertWonThrough(run, "LSNewbieScene_CopyName", "LSNewbieScene_StoryTell", "LSNewbieScene_BoatHit",
                "LSNewbieScene_Ready", "LSPVMScene_Normal", "LSPvmCopyState_RoomLoading", "LSNewbieCopyState_Normal", "LSCopyState_PauseAction");
        }

        [Fact]
        public void TeamOfTwoEntersWinsThroughItsScoreAndLosesOnlyWhenBothHeroesFall()
        {
            Run win = RunSeed("team", 500, (5, AutoFight()));
            AssertWonThrough(win, "LSTeamScene_Normal", "LSTeamCopyState_Score");
            Assert.Equal(2, ((protocol.C2GBattleInfoRequest)RpcNet.Instance.Sent.Last().request).report_info_list.Count);

            // The robot mate falls first (frame 169 in the shipped run); the copy goes on until this hero falls too.
            Run lose = RunSeed("team_lose", 250);
            Assert.Equal(LSGame.GameOverResult.none, lose.Result);
            Assert.Equal(new long[] { 2 }, lose.DeadHeroes);
            lose = RunSeed("team_lose", 600,
                (200, r => Battle.Stick(r.Game.lsFramework as LSLocalFramework, 180, 200)),
                (225, r => Battle.Stick(r.Game.lsFramework as LSLocalFramework, -1, 225)));
            Assert.Equal(LSGame.GameOverResult.lose, lose.Result);
            Assert.Equal(new long[] { 1, 2 }, lose.DeadHeroes.OrderBy(b => b));
        }

        [Fact]
        public void PromotionCountsDownInItsReadyAndWinsThroughSlowCameraToItsScore()
        {
            Run run = RunSeed("promotion", 600, (95, AutoFight()));
            AssertWonThrough(run, "LSPromotionScene_Ready", "LSPromotionScene_Normal", "LSCopyState_SlowCamera", "LSPromotionCopyState_Score");
            Assert.Contains("CopyBattleInfo", Sent());
        }

        [Fact]
        public void TwoStageCopyBreaksTheSmallBossWaitsForTheNextStageAndWinsThere()
        {
            Run run = RunSeed("two_stage", 1100, (5, AutoFight()));
            AssertWonThrough(run, "LSPvmCopyState_EnemyBreak", "LSPvmCopyState_WaitNext", "LSPvmCopyState_CopyOverLeave", "LSPvmCopyState_Score");
            Assert.Equal(new[] { 24051, 24052 }, run.Stages.OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "CopyEntityDead", "CopyEntityDead", "PassStage", "CopyEntityDead", "PassStage", "CopyBattleInfo" }, Sent());
        }
    }
}
